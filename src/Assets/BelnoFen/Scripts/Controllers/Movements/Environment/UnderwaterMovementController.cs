/*
 * Sets lighter underwater tuning with drag and marks the player grounded. It reuses the default
 * horizontal movement and lets MoveDown push the player downward.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public class UnderwaterMovementController : IEnvironmentMovementController
    {
        private const float DragValue = 1F;
        public static readonly UnderwaterMovementController Instance = new UnderwaterMovementController();

        public void Apply(PlayerMovementController movementController)
        {
            movementController.JumpVelocityMultiplier = 15;
            movementController.MovementSpeed = 10;
            movementController.GravityVelocity = -10;
            movementController.Player.IsGrounded = true;
            movementController.PlayerRigidbody2D.drag = DragValue;
            // The layer count check avoids setting a weight on a layer index the animator lacks.
            if (movementController.Animator.layerCount > 1)
            {
                movementController.Animator.SetLayerWeight(1, 1);
            }
        }

        public void Move(PlayerMovementController movementController)
        {
            DefaultMovementController.Instance.Move(movementController);
        }

        public void MoveDown(PlayerMovementController movementController)
        {
            // Each call lowers vertical velocity by 0.8, and repeated calls add up: five calls
            // subtract 4.
            movementController.PlayerRigidbody2D.velocity -= new Vector2(0, 0.8f);
        }
    }
}
