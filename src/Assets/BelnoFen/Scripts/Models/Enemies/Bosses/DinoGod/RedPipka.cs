/*
 * Opens and closes the boss's red weak spot. Every hit reported by BossLevelManager adds to a
 * damage counter. Once it reaches 10, Update disables the collider, closes the spot and starts a
 * coroutine that reopens the animation every 5 seconds while the counter stays high.
 * ResetDamageCounter makes the spot hittable again. Each frame it also raises Animator layer
 * weights according to the boss's remaining HP.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.SceneManagers;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class RedPipka : MonoBehaviour
    {
        private float takenDamage;

        private Collider2D collider2D;
        private Animator animator;
        private readonly float damageToClose = 10;
        // Use this for initialization
        private void Start()
        {
            collider2D = GetComponent<Collider2D>();
            animator = GetComponent<Animator>();
            // The subscription is made in Start and removed in OnDisable, so re-enabling the
            // object without Start running again leaves it unsubscribed.
            SceneSingleton<BossLevelManager>.Instance.BossHit += CalculateDamage;
            animator.SetBool("Opened", true);
        }

        private void OnDisable()
        {
            SceneSingleton<BossLevelManager>.Instance.BossHit -= CalculateDamage;
        }

        private void CalculateDamage(int damage)
        {
            takenDamage += damage;
        }

        /// <summary>
        /// This does nothing below the threshold, so it only re-arms a spot that has already
        /// closed.
        /// </summary>
        public void ResetDamageCounter()
        {
            if (takenDamage < damageToClose) return;
            
            takenDamage = 0;
            collider2D.enabled = true;
        }

        // Update is called once per frame
        private void Update()
        {
            SwitchStageAnimation();
            // The collider check makes this branch run once per closing, rather than starting a
            // new coroutine every frame.
            if (takenDamage >= damageToClose && collider2D.enabled)
            {
                collider2D.enabled = false;
                animator.SetBool("Opened", false);
                StartCoroutine(PipkaOpenDelay());
            }
        }

        private IEnumerator PipkaOpenDelay()
        {
            // The loop ends only after ResetDamageCounter sets the damage back to 0.
            while (takenDamage >= damageToClose)
            {
                yield return new WaitForSeconds(5);
                animator.SetBool("Opened", true);
            }
        }

        /// <summary>
        /// Checks run from the lowest band up, and the first match returns. Example: maxHp 100, HP
        /// 40 gives 40 &lt;= 50, so layer 2 gets weight 1. This method only raises weights and
        /// never lowers them, so layers from earlier stages stay at 1.
        /// </summary>
        private void SwitchStageAnimation()
        {
            var maxHp = SceneSingleton<BossLevelManager>.Instance.MaxBossHp;
            var currentHP = SceneSingleton<BossLevelManager>.Instance.BossHp;
  
            if (currentHP <= maxHp * 0.25f)
            {
                animator.SetLayerWeight(3, 1);
                return;
            }

            if (currentHP <= maxHp * 0.50f)
            {
                animator.SetLayerWeight(2, 1);
                return;
            }

            if (currentHP <= maxHp * 0.75f)
            {
                animator.SetLayerWeight(1, 1);
                return;
            }
        }
    }
}
