/*
 * Base enemy mover that the other enemy controllers derive from. Start caches the Animator,
 * EnemyModel and Rigidbody2D and records the spawn point. Update looks for a nearby player every
 * frame, and FixedUpdate calls the overridable Move every physics step. The default Move patrols
 * around the start point, or follows a detected player when a follow flag is set, and turns back
 * at obstacles and ledges. IsFacingRight true pairs with direction -1 throughout.
 */
using System.Collections;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Enemies;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyMovementController : MonoBehaviour
    {
        /// <summary>
        /// Selects how PlayAnimation sets an Animator parameter: TriggerState fires a trigger,
        /// BoolState sets a bool to true.
        /// </summary>
        public const int BoolState = 1;
        public const int TriggerState = 0;

        public bool FollowPlayer;
        public bool FollowThenWait;
        public float MovingDistance = 1f;
        public float PlayerDetectDistance = 1f;

        [Header("Movement settings")]
        [Space(5)]
        public float Speed = 1f;

        [Header("Awake settings")]
        public bool WaitForPlayer = false;
        public LayerMask WhatIsLet;

        /// <summary>
        /// Set once the player first wakes the enemy, so that detection does not undo a later
        /// CanMove = false set elsewhere.
        /// </summary>
        protected bool awaked = false;
        protected Vector3 Distance;
        protected EnemyModel enemyModel;
        protected Collider2D playerDetector;

        /// <summary>
        /// Centre of the patrol range; it is reset to the current position when a FollowThenWait
        /// pause begins.
        /// </summary>
        protected Vector3 startPosition;
        private Animator enemyAnimator;
        private Rigidbody2D enemyRigidbody2D;
        private bool isMoving;
        protected Collider2D letDetector;
        protected int direction = -1;

        public int Direction
        {
            get => direction;
            set => direction = value;
        }

        public Animator EnemyAnimator
        {
            get => this.enemyAnimator;
            set => this.enemyAnimator = value;
        }

        public EnemyModel EnemyModel
        {
            get => this.enemyModel;
            set => this.enemyModel = value;
        }
        public Rigidbody2D EnemyRigidbody2D
        {
            get => this.enemyRigidbody2D;
            set => this.enemyRigidbody2D = value;
        }

        public bool IsMoving
        {
            get => this.isMoving;
            set => this.isMoving = value;
        }

        public virtual void Move()
        {
            // Zero speed means standing still: the rigidbody velocity is cleared and no other
            // checks run.
            if (this.Speed == 0f)
            {
                this.EnemyRigidbody2D.velocity = Vector2.zero;
                return;
            }
            this.GroundCheck();

            if (!this.EnemyModel.CanMove)
            {
                this.IsMoving = false;
                this.StopAnimation("Moving");
                return;
            }

            // The obstacle and ledge check runs before CalculateDistance, so a reversal made here
            // can still be overridden by the patrol bounds on the same step.
            this.DetectLet();
            this.PlayAnimation("Moving", EnemyMovementController.BoolState);

            this.IsMoving = true;

            this.CalculateDistance();

            if (this.playerDetector != null && (this.FollowPlayer || this.FollowThenWait))
            {
                this.transform.position = Vector3.MoveTowards(
                    this.transform.position,
                    this.playerDetector.transform.position,
                    this.Speed * Time.fixedDeltaTime);
            }
            else
            {
                // In the patrol case Distance is (1, 0, 0). With Speed 3, direction -1 and a 0.02
                // s fixed step, the enemy moves 0.06 units along local -x.
                this.transform.Translate(this.Distance * this.direction * this.Speed * Time.fixedDeltaTime);
            }
        }

        protected IEnumerator FollowPlayerDelay()
        {
            yield return new WaitForSeconds(2f);

            this.FollowThenWait = true;
        }

        public void PlayAnimation(string name, int type = TriggerState)
        {
            // HasState looks for an Animator state with this name on layer 0, so the parameter is
            // only set when a matching state exists.
            if (this.enemyAnimator.HasState(0, Animator.StringToHash(name)))
            {
                if (type == TriggerState)
                {
                    this.enemyAnimator.SetTrigger(name);
                }

                if (type == BoolState)
                {
                    if (this.enemyAnimator.GetBool(name)) return;
                    this.enemyAnimator.SetBool(name, true);
                }
            }
        }

        public void StopAnimation(string name)
        {
            if (this.enemyAnimator.HasState(0, Animator.StringToHash(name)))
            {
                this.enemyAnimator.SetBool(name, false);
            }
        }
        protected void AwakeEnemy()
        {
            this.EnemyModel.CanMove = true;
            this.awaked = true;
        }

        protected virtual void CalculateDistance()
        {
            if (this.FollowThenWait || this.FollowPlayer)
            {
                if (this.playerDetector != null)
                {
                    this.Distance = this.transform.position - this.playerDetector.gameObject.transform.position;

                    // Catching up to within 1 unit horizontally pauses following. FollowThenWait
                    // is cleared here, and FollowPlayerDelay sets it again after 2 s.
                    if (this.FollowThenWait && Mathf.Abs(Distance.x) < 1f)
                    {
                        this.startPosition = this.transform.position;
                        this.FollowThenWait = false;
                        StartCoroutine(this.FollowPlayerDelay());
                    }

                    this.direction = this.transform.position.x < this.playerDetector.gameObject.transform.position.x
                        ? 1 : -1;
                    this.EnemyModel.IsFacingRight =
                        this.transform.position.x > this.playerDetector.gameObject.transform.position.x;
                }
            }
            else if (!this.FollowPlayer && !this.FollowThenWait)
            {
                this.Distance = Vector2.right;

                // Example: startPosition.x 10 and MovingDistance 1 give a patrol from 9 to 11.
                // Leaving the ground also turns the enemy to go left.
                if (this.transform.position.x >= this.startPosition.x + this.MovingDistance || !this.EnemyModel.IsGrounded)
                {
                    this.EnemyModel.IsFacingRight = true;
                    this.direction = -1;
                }
                else if (this.transform.position.x <= this.startPosition.x - this.MovingDistance || !this.EnemyModel.IsGrounded)
                {
                    this.EnemyModel.IsFacingRight = false;
                    this.direction = 1;
                }
            }

            // Normalizing keeps the step length independent of the distance to the player; a zero
            // vector stays zero.
            this.Distance = this.Distance.normalized;
        }

        protected virtual void DetectLet()
        {
            this.letDetector = Physics2D.OverlapCircle(this.EnemyModel.ColliderDetector.transform.position, 0.5f, this.WhatIsLet);

            // A hit or loss of ground drops both follow modes and reverses both direction and
            // facing. While the enemy is not grounded, this happens on every call.
            if (this.letDetector || !this.EnemyModel.IsGrounded)
            {
                this.FollowPlayer = false;
                this.FollowThenWait = false;
                this.direction = -this.direction;
                this.EnemyModel.IsFacingRight = !this.EnemyModel.IsFacingRight;
            }
        }

        protected void DetectPlayer()
        {
            // Searches a circle of radius PlayerDetectDistance around the enemy using a hard-coded
            // layer mask; the result is null when nothing is found.
            playerDetector = Physics2D.OverlapCircle(transform.position, PlayerDetectDistance, 256);

            // Only wakes an enemy that is waiting with CanMove false and has not been woken
            // before.
            if (this.playerDetector && !this.EnemyModel.CanMove && !this.awaked)
            {
                this.AwakeEnemy();
            }
        }

        protected void GroundCheck()
        {
            this.EnemyModel.IsGrounded = Physics2D.OverlapCircle(
                this.EnemyModel.GroundCheck.position, this.EnemyModel.GroundRadius, this.EnemyModel.WhatIsGround);
        }

        protected virtual void Start()
        {
            startPosition = this.transform.position;
            enemyAnimator = this.GetComponent<Animator>();
            enemyModel = this.GetComponent<EnemyModel>();
            enemyRigidbody2D = this.GetComponent<Rigidbody2D>();

            this.direction = this.EnemyModel.IsFacingRight ? -1 : 1;
            // WaitForPlayer keeps the enemy still until DetectPlayer first finds a player.
            this.EnemyModel.CanMove = !this.WaitForPlayer;
        }

        protected virtual void Update()
        {
            this.DetectPlayer();
        }

        protected virtual void FixedUpdate()
        {
            this.Move();
        }
    }
}
