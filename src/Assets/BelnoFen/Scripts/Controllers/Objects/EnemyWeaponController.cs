/*
 * Limits an enemy projectile's lifetime: Start schedules destruction after DestroyTime seconds.
 * When DestroyOnCollision is set, any collision or trigger entry destroys it at once.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class EnemyWeaponController : MonoBehaviour
    {
        [Header("Projectiles settings")]
        [Space(15f)]
        public bool DestroyOnCollision = true;
        public float DestroyTime = 1f;

        public void DestroyProjectile()
        {
            Destroy(gameObject);
        }

        public void DestroyByTime()
        {
            // The delayed Destroy stays scheduled even if the projectile has already been
            // destroyed by a collision.
            Destroy(gameObject, DestroyTime);
        }

        private void Start()
        {
            DestroyByTime();
        }

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            // With DestroyOnCollision off, the projectile survives contacts and lasts until
            // DestroyTime runs out.
            if (DestroyOnCollision)
            {
                DestroyProjectile();
            }
        }

        private void OnTriggerEnter2D()
        {
            if (DestroyOnCollision)
            {
                DestroyProjectile();
            }
        }
    }
}
