/*
 * Hare enemy that only acts on the ground. When it is grounded, able to move and a player is
 * detected, it sets a velocity of Speed to the left and 35 upward on each physics step. It is
 * marked dead as soon as no camera renders it.
 */
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Enemies;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyHareMovementController : EnemyMovementController
    {
        public override void Move()
        {
            this.GroundCheck();

            if (!this.EnemyModel.CanMove || !this.EnemyModel.IsGrounded)
            {
                this.IsMoving = false;
                return;
            }

            this.DetectLet();
            this.IsMoving = true;

            if (this.playerDetector != null)
            {
                this.PlayAnimation("Moving", BoolState);
                this.EnemyRigidbody2D.velocity = new Vector2(-1f * Speed, 35f);
            }
        }

        void OnBecameInvisible()
        {
            EnemyModel.DataObject.IsDead = true;
        }
    }
}
