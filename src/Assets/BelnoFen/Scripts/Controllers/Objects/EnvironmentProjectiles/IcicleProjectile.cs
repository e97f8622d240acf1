/*
 * An icicle that waits until a Player-tagged collider enters its trigger, then falls straight down
 * at FallSpeed. While falling it damages the player it touches and destroys itself on contact with
 * anything else.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles
{
    public class IcicleProjectile : MonoBehaviour
    {
        public int Damage;
        public float FallSpeed;
        /// <summary>
        /// Stays false until the player first enters the detector; after that the trigger deals
        /// damage instead of arming the icicle.
        /// </summary>
        private bool active;
        private BoxCollider2D detectorCollider;

        private void Start()
        {
            detectorCollider = GetComponent<BoxCollider2D>();
        }
        
        private void Update()
        {
            if (!active)
            {
                return;
            }
            Fall();
            // Queues destruction five seconds ahead, so a falling icicle that never hits anything
            // is still removed.
            Destroy(gameObject, 5f);
        }
        
        private void OnTriggerEnter2D(Collider2D collider2d)
        {
            if (active)
            {
                if (collider2d.tag == "Player")
                {
                    var player = collider2d.GetComponent<PlayerModel>();
                    if (player)
                    {
                        player.DataObject.TakeDamage(Damage);
                        player.EffectsByDamageTaken();
                    }
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            else if (collider2d.tag == "Player")
            {
                active = true;
                detectorCollider.enabled = false;
            }
        }
         
        private void Fall()
        {
            transform.Translate(Vector3.down * FallSpeed * Time.deltaTime);
        }
    }
}
