/*
 * Moves the object up and down between its start height and a point MovingDistance below it,
 * reversing at each end.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyWoodSpiderMovementController : EnemyMovementController
    {
        private LayerMask startPointLayer = 1 << 2;
        private SpriteRenderer webSprite;

        public override void Move()
        {
            Distance = new Vector2(0, startPosition.y - MovingDistance);
            Debug.DrawLine(startPosition, new Vector3(startPosition.x, Distance.y), Color.green, 10000f);
            // At or above the start it heads down, at or below the bottom it heads up, and in
            // between the previous direction holds.
            if (transform.position.y >= startPosition.y)
            {
                direction = -1;
            }
            else if (transform.position.y <= Distance.y)
            {
                direction = 1;
            }
            transform.Translate(Vector3.up * direction * Speed * Time.deltaTime);
        }
    }
}
