/*
 * A stone that is destroyed, after showing a destroy animation, when a trigger tagged
 * MountProjectile enters it.
 */
using Assets.BelnoFen.Scripts.Controllers.Effects;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class BreakableStoneController : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag != "MountProjectile")
                return;
            EffectDestroyThingController.Instance.ShowDestroyAnimation(gameObject);
            Destroy(gameObject);
        }
    }
}
