/*
 * Beam-firing monster. Each Update scans 15 units for the player and fires when the player stands
 * on the side the facing allows and CanAttack is set. Firing triggers the Attack animation and
 * launches a beam. CanAttack is cleared right after firing and restored 1.5 seconds later by
 * WaitForAttack.
 */
using UnityEngine;
using System.Collections;
using Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers;
using Assets.BelnoFen.Scripts.Models.Enemies;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyAlotModel : EnemyModel
    {
        public GameObject AlotBeam;

        private readonly float detectRadius = 15f;
        private EnemyMovementController movementController;

        public void UseBeam()
        {
            // IsFacingRight maps to -1, so facing right fires toward negative x, matching
            // CheckAttackDirection; at x 10 facing right, the beam appears at 7.4 with a leftward
            // unit impulse.
            int direction = IsFacingRight ? -1 : 1;
            Quaternion rotation = IsFacingRight ? Quaternion.identity : new Quaternion(0f, 0f, -180f, 0f);
            var projectile = Instantiate(AlotBeam,
                new Vector3(transform.position.x + 2.6f * direction, transform.position.y), rotation) as GameObject;
            var rb = projectile.GetComponent<Rigidbody2D>();
            rb.AddForce(direction*Vector2.right, ForceMode2D.Impulse);
            StartCoroutine(WaitForAttack());
        }

        private bool CheckAttackDirection()
        {
            // Requires playerDetector to be non-null, which Update checks first.
            if (IsFacingRight)
                return playerDetector.transform.position.x < transform.position.x;
            return playerDetector.transform.position.x > transform.position.x;
        }

        private IEnumerator WaitForAttack()
        {
            yield return new WaitForSeconds(1.5f);
            CanAttack = true;
        }

        protected override void Update()
        {
            base.Update();
            DetectPlayer(detectRadius);
            if (playerDetector && CheckAttackDirection() && CanAttack)
            {
                animator.SetTrigger("Attack");
                UseBeam();
                CanAttack = false;
            }
        }
    }
}
