/*
 * Flying enemy with three modes chosen by MovementType, each of which first requires CanMove.
 * Normal repeats the base patrol or follow logic without obstacle checks. Sin drifts sideways
 * while bobbing on a sine wave. Dive swoops onto a player found up to 20 units to its left, then
 * switches itself to Normal once it arrives.
 */
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyFlyingMovementController : EnemyMovementController
    {
        public enum EnemiesMovementType
        {
            Normal,
            Sin,
            Dive,
        }

        public EnemiesMovementType MovementType;

        private bool canDive;

        private float diveDistance = 20f;

        private float diveSpeed;

        /// <summary>
        /// Vector3.zero marks that no target is stored yet. The first diving step stores the
        /// player's position and keeps it for the whole dive.
        /// </summary>
        private Vector3 divePosition = Vector3.zero;

        /// <summary>
        /// Angular frequency in radians per second and amplitude in units for SineMove. The values
        /// 5 and 5 give a 10-unit swing that repeats about every 1.26 s.
        /// </summary>
        private float frequency = 5.0f;

        private float magnitude = 5.0f;

        private float moveTime;

        private float originSpeed;

        private Vector2 velocity;

        public void DiveMove()
        {
            if (this.playerDetector)
            {
                var distanceToPlayer = this.transform.position - this.playerDetector.transform.position;
                // distanceToPlayer.x is this x minus the player's x, so only a player on the left
                // qualifies. Once set, canDive stays true after the player leaves detection.
                this.canDive = distanceToPlayer.x > 0 && distanceToPlayer.x <= this.diveDistance;
            }

            if (this.canDive)
            {
                this.divePosition = this.divePosition == Vector3.zero ? this.playerDetector.transform.position : this.divePosition;
                // Each step first drops 0.15 units, then moves toward the stored point at
                // diveSpeed. MoveTowards lands exactly on the target once within reach, which is
                // what lets the equality check below succeed.
                this.transform.position -= new Vector3(0, 0.15f);
                this.transform.position = Vector3.MoveTowards(
                    this.transform.position,
                    this.divePosition,
                    Time.deltaTime * this.diveSpeed);
            }
            else
            {
                base.Move();
            }

            if (this.transform.position == this.divePosition)
            {
                this.MovementType = EnemiesMovementType.Normal;
            }
        }

        public override void Move()
        {
            if (!this.EnemyModel.CanMove)
            {
                this.StopAnimation("Moving");
                return;
            }

            PlayAnimation("Moving", TriggerState);
            this.DetectPlayer();

            switch (this.MovementType)
            {
                case EnemiesMovementType.Normal:
                    if (this.Speed == 0f)
                    {
                        return;
                    }
                    this.GroundCheck();

                    if (!this.EnemyModel.CanMove)
                    {
                        this.IsMoving = false;
                        this.StopAnimation("Moving");
                        return;
                    }

                    this.PlayAnimation("Moving", BoolState);

                    this.IsMoving = true;
                    this.CalculateDistance();

                    this.IsMoving = true;
                    if (this.playerDetector != null && (this.FollowPlayer || this.FollowThenWait))
                    {
                        this.transform.position = Vector3.MoveTowards(
                            this.transform.position,
                            this.playerDetector.transform.position,
                            this.Speed * Time.deltaTime);
                    }
                    else
                    {
                        this.transform.Translate(this.Distance * this.direction * this.Speed * Time.deltaTime);
                    }

                    break;
                case EnemiesMovementType.Sin:
                    this.SineMove();
                    break;
                case EnemiesMovementType.Dive:
                    this.DiveMove();
                    break;
            }
        }

        public void SineMove()
        {
            var directionModifier = 1;
            if (this.playerDetector)
            {
                CalculateDistance();
                directionModifier = this.EnemyModel.IsFacingRight ? -1 : 1;
            }

            // startPosition is a moving centre line that advances Speed units per second along the
            // local right axis. It moves the other way when a detected player leaves the enemy
            // facing right.
            this.startPosition += directionModifier * this.transform.right * Time.deltaTime * this.Speed;
            this.transform.position = this.startPosition +
                                      Vector3.up * Mathf.Sin(Time.time * this.frequency) * this.magnitude;
        }

        protected override void Start()
        {
            base.Start();
            // Dive speed is fixed at three times Speed when the component starts, so Speed 2 gives
            // a 6 units per second dive.
            this.diveSpeed = this.Speed * 3;
            this.originSpeed = this.Speed;
        }
    }
}
