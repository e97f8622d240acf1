/*
 * Dove enemy. While a player is within detection range, it climbs until it is 13 units above where
 * it stood when it last became visible. Otherwise it falls back to the base ground patrol.
 */
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyDoveMovementController : EnemyMovementController
    {
        private float upDistance;

        private float flyHeight = 13f;

        void OnBecameVisible()
        {
            this.upDistance = transform.position.y + this.flyHeight;
        }

        public override void Move()
        {
            this.DetectPlayer();

            if (!this.EnemyModel.CanMove)
            {
                this.StopAnimation("Moving");
                return;
            }

            if (this.playerDetector && this.transform.position.y < this.upDistance)
            {
                this.PlayAnimation("Moving");
                // Inside FixedUpdate, Time.deltaTime equals the fixed step, so the climb rate is
                // Speed units per second.
                this.transform.Translate(Vector3.up * Time.deltaTime * this.Speed);
            }
            else
            {
                base.Move();
            }
        }
    }
}
