/*
 * When Enabled, removes this object's Collider2D during Awake so it takes part in no collisions or
 * triggers; clearing Enabled keeps the collider.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Service
{
    public class IgnoreCollisionController : MonoBehaviour
    {
        public bool Enabled = true;
        
        private void Awake()
        {
            if (!Enabled)
            {
                return;
            }
                
            var collider = GetComponent<Collider2D>();
            Destroy(collider);
        }
    }
}
