/*
 * Deactivates its own GameObject as soon as it wakes, so the object starts hidden.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Service
{
    public class SetInactiveController : MonoBehaviour
    {
        private void Awake()
        {
            gameObject.SetActive(false);
        }
    }
}
