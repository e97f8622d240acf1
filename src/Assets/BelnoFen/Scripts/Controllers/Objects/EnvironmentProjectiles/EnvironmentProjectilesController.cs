/*
 * Turns an environmental projectile to face its direction of travel on every physics step. On
 * touching a Player-tagged collider that has a PlayerModel, it deals Damage, plays the damage
 * effects and destroys the projectile.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles
{
    public class EnvironmentProjectilesController : MonoBehaviour
    {
        private Rigidbody2D projectileRigidbody2D;
        public int Damage = 1;
        
        private void FixedUpdate()
        {
            var velocity = projectileRigidbody2D.velocity;
            // Atan2 of the velocity gives the heading in degrees, so the body points where it
            // moves; for example, a velocity of (0, 5) gives 90.
            var angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
            projectileRigidbody2D.MoveRotation(angle);
        }
        
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag != "Player")
            {
                return;
            }
            PlayerModel entity = collider2D.gameObject.GetComponent<PlayerModel>();
            if (entity != null)
            {
                entity.DataObject.TakeDamage(Damage);
                entity.EffectsByDamageTaken();
                Destroy(gameObject);
            }
        }

        private void OnEnable()
        {
            projectileRigidbody2D = GetComponent<Rigidbody2D>();
        }
    }
}
