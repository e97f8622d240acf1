/*
 * Holds the shared default movement rules. Apply writes baseline tuning values into a player
 * movement controller, and Move sets horizontal velocity, animator state and facing from that
 * controller's input flags. The private constructor leaves Instance as the one object, which other
 * environments can reuse, as the underwater controller does by forwarding its Move here.
 */
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public class DefaultMovementController : IEnvironmentMovementController
    {
        private DefaultMovementController() { }

        public static readonly DefaultMovementController Instance = new DefaultMovementController();

        public virtual void Apply(PlayerMovementController movementController)
        {
            movementController.GravityLerpSpeed = 5f;
            movementController.GravityVelocity = -50;
            movementController.JumpVelocityMultiplier = 45;
            movementController.MaxJumpDuration = 0.35f;
            movementController.MinJumpDuration = 0.06f;
            movementController.MovementSpeed = 12;
            movementController.PlayerRigidbody2D.drag = 0;
            // With gravity scale 0, the physics engine applies no built-in gravity to the body.
            movementController.PlayerRigidbody2D.gravityScale = 0;
            movementController.Animator.SetLayerWeight(0, 1);
        }

        public virtual void Move(PlayerMovementController movementController)
        {
            if (movementController.IsMoving && movementController.Player.CanMove)
            {
                if (!GameSessionModel.MountModel)
                {
                    // Without a mount, animator layer 1 takes over only while airborne in water;
                    // otherwise layer 0 gets full weight.
                    if (!movementController.IsCollideWithGround() && movementController.IsInWater)
                    {
                        movementController.Animator.SetLayerWeight(0, 0);
                        movementController.Animator.SetLayerWeight(1, 1);
                    }
                    else
                    {
                        movementController.Animator.SetLayerWeight(0, 1);
                        movementController.Animator.SetLayerWeight(1, 0);
                    }
                }

                movementController.PlayerRigidbody2D.velocity = new Vector2(movementController.Direction*movementController.MovementSpeed, movementController.PlayerRigidbody2D.velocity.y);
                movementController.Animator.SetBool("isMoving", true);
                if (!GameSessionModel.MountModel)
                    movementController.Animator.SetFloat("movingSpeed", movementController.MovementSpeed * 0.1f);
                if (movementController.Player.IsFacingRight && movementController.Direction < 0)
                {
                    movementController.Player.IsFacingRight = false;
                }
                if (!movementController.Player.IsFacingRight && movementController.Direction > 0)
                {
                    movementController.Player.IsFacingRight = true;
                }
            }
            // The moving flag is also cleared in the air, even while input continues.
            if (!movementController.IsMoving || !movementController.Player.IsGrounded)
            {
                movementController.Animator.SetBool("isMoving", false);
            }

            // Horizontal velocity is zeroed when idle, except during an attack, which keeps its
            // current horizontal speed.
            if (!movementController.IsMoving && !movementController.IsAttacking)
                movementController.PlayerRigidbody2D.velocity = new Vector2(0, movementController.PlayerRigidbody2D.velocity.y);
        }

        public void MoveDown(PlayerMovementController movementController)
        {
        }
    }
}
