/*
 * After the base enemy update, whenever a player detector is set, the body is made dynamic and
 * turned to face along its velocity.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyPenguinMovementController : EnemyMovementController 
    {
        protected override void Update()
        {
            base.Update();
            if (playerDetector != null)
            {
                EnemyRigidbody2D.isKinematic = false;
                Vector2 velocity = EnemyRigidbody2D.velocity;
                // Atan2 returns radians, converted to degrees for MoveRotation; velocity (1, 1)
                // gives 45.
                float angle = Mathf.Atan2(velocity.y, velocity.x) * 180 / Mathf.PI;
                EnemyRigidbody2D.MoveRotation(angle);
            }
        }
    }
}
