/*
 * Crab enemy that moves in bursts. While CanMove is true, each physics step adds a forward and
 * upward impulse. The first step of a burst starts a timer that stops the crab after 2 s and lets
 * it move again 6 s later.
 */
using System.Collections;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyCrabMovementController : EnemyMovementController
    {
        protected override void Start()
        {
            base.Start();

            this.IsMoving = true;
        }

        public override void Move()
        {
            if (!this.EnemyModel.CanMove)
            {
                this.EnemyAnimator.SetBool("Moving", false);
                return;
            }

            var directionModifier = this.EnemyModel.IsFacingRight ? 1 : -1;
            // Facing right pushes toward +x here. The vertical part is MovingDistance squared
            // times Speed times the fixed step, so with the defaults and a 0.02 s step the impulse
            // is (±0.04, 0.02).
            var force = new Vector3(2, this.MovingDistance);
            this.EnemyRigidbody2D.AddForce(
                new Vector2(force.x * directionModifier, force.y * this.MovingDistance) * this.Speed * Time.fixedDeltaTime,
                ForceMode2D.Impulse);
            if (!this.EnemyAnimator.GetBool("Moving"))
            {
                this.StartCoroutine(this.WaitForMoving());
            }

            this.EnemyAnimator.SetBool("Moving", true);
        }

        IEnumerator WaitForMoving()
        {
            yield return new WaitForSeconds(2f);
            this.EnemyModel.CanMove = false;
            yield return new WaitForSeconds(6f);
            this.EnemyModel.CanMove = true;
        }
    }
}
