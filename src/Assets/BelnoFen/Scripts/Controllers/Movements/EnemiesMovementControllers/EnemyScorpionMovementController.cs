/*
 * Moves a scorpion enemy in hops toward wherever its direction points. Each Move call first
 * refreshes the ground and obstacle checks. It then either stops the "Moving" animation or, while
 * playerDetector is set, alternates between an impulse jump and a straight slide. A one-second
 * coroutine re-arms the jump. Hitting an obstacle flips both the direction and the model's facing.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyScorpionMovementController : EnemyMovementController
    {
        private bool canJump = true;

        public override void Move()
        {
            GroundCheck();
            DetectLet();
            if (!EnemyModel.CanMove || !EnemyModel.IsGrounded)
            {
                IsMoving = false;
                StopAnimation("Moving");
                return;
            }
            PlayAnimation("Moving", BoolState);
            IsMoving = true;
            // Neither the jump nor the slide runs while playerDetector is null, so the scorpion
            // stands in place with its animation playing.
            if (playerDetector != null)
                if (canJump)
                {
                    // The impulse adds a fixed 40 upward regardless of Speed, so a Speed of 3
                    // facing left pushes by (-3, 40).
                    EnemyRigidbody2D.AddForce(new Vector2(direction * Speed, 40), ForceMode2D.Impulse);
                    canJump = false;
                    StartCoroutine(JumpDelay());
                }
                else
                {
                    transform.Translate(direction * Vector2.right * Speed * Time.deltaTime);
                }
        }

        /// <summary>
        /// Unity calls this when no camera renders the object any more, so scrolling off-screen
        /// counts as death.
        /// </summary>
        private void OnBecameInvisible()
        {
            EnemyModel.DataObject.IsDead = true;
        }

        protected override void DetectLet()
        {
            letDetector = Physics2D.OverlapCircle(EnemyModel.ColliderDetector.transform.position, 1f, WhatIsLet);
            if (letDetector)
            {
                direction *= -1;
                EnemyModel.IsFacingRight = !EnemyModel.IsFacingRight;
            }
            // Reset so the detector holds no leftover hit between calls.
            letDetector = null;
        }

        private IEnumerator JumpDelay()
        {
            yield return new WaitForSeconds(1f);
            canJump = true;
        }
    }
}
