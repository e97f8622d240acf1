/*
 * Ranged monster that scans 30 units each Update. When the player is on the allowed side and
 * CanAttack is set, it triggers the Attack animation and starts a 3-second cooldown.
 * CreateProjectile launches the projectile but is not called from this class.
 */
using UnityEngine;
using System.Collections;
using Assets.BelnoFen.Scripts.Models.Enemies;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyBansheeModel : EnemyModel
    {
        public GameObject BansheeProjectile;

        private readonly float detectRadius = 30;

        public void CreateProjectile()
        {
            // Facing right sends the projectile toward negative x, and localScale x is set to
            // -direction to mirror it; with direction -1 and zero starting velocity, velocity
            // becomes (-1, 0) before the extra impulse.
            int direction = IsFacingRight ? -1 : 1;
            var projectile =
                Instantiate(BansheeProjectile, new Vector3(transform.position.x + 2.6f * direction, transform.position.y),
                    Quaternion.identity) as GameObject;
            projectile.transform.localScale = new Vector3(-direction, projectile.transform.localScale.y);
            var rb = projectile.GetComponent<Rigidbody2D>();
            rb.velocity = new Vector2(1f + rb.velocity.x, 0f)*direction;
            rb.AddForce(direction*Vector2.right, ForceMode2D.Impulse);
        }

        private bool CheckAttackDirection()
        {
            // Equal x positions count as being on the allowed side.
            if (IsFacingRight)
                return playerDetector.transform.position.x <= transform.position.x;
            return playerDetector.transform.position.x >= transform.position.x;
        }

        private IEnumerator WaitForAttack()
        {
            // Cleared before the first yield, so it is already false when StartCoroutine returns.
            CanAttack = false;
            yield return new WaitForSeconds(3f);
            CanAttack = true;
        }

        protected override void Update()
        {
            base.Update();
            DetectPlayer(detectRadius);
            if (playerDetector && CheckAttackDirection() && CanAttack)
            {
                animator.SetTrigger("Attack");
                StartCoroutine(WaitForAttack());
            }
        }
    }
}
