/*
 * Acid cloud launched by the boss. From Start it moves toward a target height, and after
 * explosionTime seconds it fires its animator's "Explode" trigger and starts damaging a player who
 * overlaps it. Player weapons and mount projectiles that enter its trigger make it blink and
 * subtract their Damage from its health; at zero or below, Update destroys it. TargetPosition must
 * be set before Start, because the motion vector is computed there.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class AcidCloudBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Cloud position minus target, fixed at Start; Update translates by its negative scaled by
        /// frame time, which covers about the whole gap per second.
        /// </summary>
        private Vector3 distance;

        // from boss
        private Vector3 startPosition;
        private Vector3 targetPosition;

        // life and timer
        private int cloudHp = 6;
        /// <summary>
        /// Seconds after Start before the cloud begins dealing damage.
        /// </summary>
        private float explosionTime = 2;
        private bool explode;
        private int damage = 45;
        private float speed = 10;

        private EffectBlinkController blinkController;

        private Animator animator;

        void Start()
        {
            animator = GetComponent<Animator>();
            blinkController = GetComponent<EffectBlinkController>();
            distance = transform.position - targetPosition;
            CoroutineManager.Instance.StartUnityCoroutine(DestroyByTime);
        }

        public Vector3 TargetPosition
        {
            get { return targetPosition; }
            set { targetPosition = value; }
        }

        public void Explode()
        {
            // Without an Animator nothing is triggered, but the coroutine still enables damage.
            if (!animator) return;
            animator.SetTrigger("Explode");
        }

        IEnumerator DestroyByTime()
        {
            yield return new WaitForSeconds(explosionTime);
            explode = true;
            Explode();
        }

        private void DestroyCloud()
        {
            Destroy(gameObject);
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag == "PlayerWeapon" || collider2D.tag == "MountProjectile")
            {
                var weapon = collider2D.gameObject.GetComponent<BaseWeaponModel>();
                if (weapon != null)
                {
                    blinkController.Blink();
                    // Example: a weapon with Damage 2 needs three hits to bring the starting 6 to
                    // 0.
                    cloudHp -= weapon.AbstractWeaponDataObject.Damage;
                }
            }
        }

        private void OnTriggerStay2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Player")
            {
                var player = collider2D.gameObject.GetComponent<PlayerModel>();
                // The player takes damage on every physics step spent inside, but only after the
                // explosion timer has run.
                if (player != null && explode)
                {
                    player.TakeDamage(damage, gameObject);
                }
            }
        }

        void Update()
        {
            if (cloudHp <= 0)
            {
                explode = false; // отключаем урон
                DestroyCloud(); // podorveli
            }

            // Movement stops once the cloud is at or below the target's height; horizontal
            // position is not checked.
            if (transform.position.y <= targetPosition.y) return;

            transform.Translate(-distance * Time.deltaTime);
        }
    }
}
