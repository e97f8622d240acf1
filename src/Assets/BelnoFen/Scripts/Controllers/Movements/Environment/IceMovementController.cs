/*
 * Defines ice behaviour for the player as a shared singleton strategy. Apply sets a higher jump
 * multiplier and removes drag, so velocity carries over between steps. While the player moves and
 * may move, Move sets horizontal velocity straight from input, or a small push away from a wall.
 * It then adds a small extra force and updates the animation and facing. Otherwise it keeps
 * applying force along Direction and clears the moving animation.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public class IceMovementController : IEnvironmentMovementController
    {
        /// <summary>
        /// The private constructor makes Instance the only object, so PlayerMovementController can
        /// compare strategies by reference.
        /// </summary>
        private IceMovementController() { }

        public static readonly IceMovementController Instance = new IceMovementController();

        public void Apply(PlayerMovementController movementController)
        {
            // Apply changes only these two settings; the others keep whatever values earlier
            // strategies left.
            movementController.JumpVelocityMultiplier = 50;
            movementController.PlayerRigidbody2D.drag = 0;
        }

        public void Move(PlayerMovementController movementController)
        {
            if (movementController.IsMoving && movementController.Player.CanMove)
            {
                if (movementController.Player.IsCollidingWall)
                {
                    // Against a wall the player is nudged 0.1 away from the side it faces, so
                    // facing right gives -0.1.
                    movementController.PlayerRigidbody2D.velocity = new Vector2(
                        (movementController.Player.IsFacingRight ? -1 : 1)*0.1f,
                        movementController.PlayerRigidbody2D.velocity.y);
                }
                else
                {
                    movementController.PlayerRigidbody2D.velocity = new Vector2(
                        movementController.Direction*movementController.MovementSpeed,
                        movementController.PlayerRigidbody2D.velocity.y);
                }
                // With MovementSpeed 1, Direction 1 and a 0.02 s step, this adds a force of only
                // 0.02 on top of the set velocity.
                movementController.PlayerRigidbody2D.AddForce(
                    Vector2.right*movementController.Direction*movementController.MovementSpeed*
                    Time.fixedDeltaTime, ForceMode2D.Force);
                movementController.Animator.SetBool("isMoving", true);
                // The animation speed scales with movement, so MovementSpeed 1 gives 0.2.
                movementController.Animator.SetFloat("movingSpeed", movementController.MovementSpeed/5);

                // Facing changes only on a non-zero Direction that opposes it, so releasing the
                // keys keeps the last facing.
                if (movementController.Player.IsFacingRight && movementController.Direction < 0)
                {
                    movementController.Player.IsFacingRight = false;
                }
                if (!movementController.Player.IsFacingRight && movementController.Direction > 0)
                {
                    movementController.Player.IsFacingRight = true;
                }
            }
            else if (!movementController.IsMoving || !movementController.Player.IsGrounded)
            {
                // With zero drag this force accumulates between steps while Direction is non-zero.
                // When Direction is 0 the earlier velocity simply persists.
                movementController.PlayerRigidbody2D.AddForce(
                    Vector2.right*movementController.Direction*movementController.MovementSpeed, ForceMode2D.Force);
                movementController.Animator.SetBool("isMoving", false);
            }
        }

        /// <summary>
        /// Moving down has no effect on ice.
        /// </summary>
        public void MoveDown(PlayerMovementController movementController)
        {
        }
    }
}
