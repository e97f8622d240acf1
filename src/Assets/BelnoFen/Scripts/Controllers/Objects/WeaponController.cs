/*
 * Manages a weapon projectile's lifetime. On Start, if its BaseWeaponModel is picked, it schedules
 * its own destruction DestroingTime seconds later, first playing a Destroy animation when the
 * Animator has that state. On trigger contact it hits enemies and reports Boss hits to
 * BossLevelManager. Unless DestroyByCollision is off or the pair ignores collisions, it then
 * reruns destruction with no delay. OnDestroy notifies WeaponManager when one exists.
 */
using System.Collections;
using UnityEngine;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.SceneManagers;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class WeaponController : MonoBehaviour
    {
        public float DestroingTime = 0.5f;
        public bool DestroyByCollision = true;
        private BaseWeaponModel weapon;
        private Animator animator;

        public void DestroyProjectile()
        {
            // Without a weapon model, or with an unpicked weapon, no timed destruction is
            // scheduled.
            if (weapon == null || !weapon.AbstractWeaponDataObject.IsPicked)
            {
                return;
            }
            StartCoroutine(DestroyProjectileDelay());

        }

        private IEnumerator DestroyProjectileDelay()
        {
            yield return new WaitForSeconds(DestroingTime);
            if (animator && animator.HasState(0, Animator.StringToHash("Destroy")))
            {
                animator.SetTrigger("Destroy");
                // Gives the Destroy animation a quarter second to play before the object is
                // removed.
                yield return new WaitForSeconds(0.25f);
            }
            Destroy(gameObject);
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Enemy" || (collider2D.tag == "Boss"))
            {
                var enemyModel = collider2D.GetComponent<EnemyModel>();
                if (enemyModel)
                {
                    enemyModel.TakeHit(gameObject);
                }

                if (collider2D.tag == "Boss")
                {
                    SceneSingleton<BossLevelManager>.Instance.OnBossHit(weapon.AbstractWeaponDataObject.Damage);
                }
                
            }

            // Pairs set to ignore each other through Physics2D.IgnoreCollision do not end the
            // projectile.
            if (!DestroyByCollision || Physics2D.GetIgnoreCollision(collider2D, gameObject.GetComponent<Collider2D>()))
            {
                return;
            }

            // With the delay at 0, the coroutine skips the usual wait before the animation or
            // removal.
            DestroingTime = 0;
            DestroyProjectile();
        }

        private void Start()
        {
            weapon = gameObject.GetComponent<BaseWeaponModel>();
            animator = GetComponent<Animator>();

            DestroyProjectile();
        }

        private void OnDestroy()
        {
            if (SceneSingleton<WeaponManager>.Instance)
            {
                SceneSingleton<WeaponManager>.Instance.OnProjectileDestroyed(gameObject);
            }
        }
    }
}
