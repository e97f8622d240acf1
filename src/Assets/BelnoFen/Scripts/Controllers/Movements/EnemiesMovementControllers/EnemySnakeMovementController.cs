/*
 * Keeps a snake enemy dormant until the detected player is more than awakeDistance to its right,
 * then lifts it until the ground check fails. After that it switches the rigidbody to dynamic and
 * marks it awake. Once awake, each physics step stops at obstacles. Otherwise it slides along the
 * player's x when FollowPlayer or FollowThenWait is set, and moves by Distance times direction
 * when neither is set.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemySnakeMovementController : EnemyMovementController
    {
        private float playerY;
        public float awakeDistance = 10f;

        protected override void FixedUpdate()
        {
            DetectPlayer();
            if (playerDetector)
            {
                var playerPos = playerDetector.transform.position;
                // With the snake at x = 0 and awakeDistance 10, waking starts only once the player
                // passes x = 10. AwakeSnake runs again on every step that this still holds, so the
                // rise pauses if detection is lost.
                if (playerPos.x > transform.position.x + awakeDistance && !awaked)
                {
                    AwakeSnake();
                }
            }
            if (awaked)
            {
                // A zero Speed freezes an awake snake entirely, skipping even the ground check and
                // animation.
                if (Speed == 0)
                    return;
                GroundCheck();
                if (!EnemyModel.CanMove)
                {
                    IsMoving = false;
                    StopAnimation("Moving");
                    return;
                }
                PlayAnimation("Moving", BoolState);
                IsMoving = true;
                DetectLet();
                // An obstacle halts movement for this step without turning the snake, unlike the
                // scorpion's check.
                if (letDetector)
                {
                    StopAnimation("Moving");
                    IsMoving = false;
                    return;
                }
                CalculateDistance();
                if (playerDetector != null)
                {
                    if (FollowPlayer || FollowThenWait)
                    {
                        // Only x chases the player; the snake keeps its own height.
                        transform.position = Vector3.MoveTowards(transform.position,
                            new Vector3(playerDetector.transform.position.x, transform.position.y),
                            Speed * Time.fixedDeltaTime);
                        return;
                    }
                }
                transform.Translate(Distance * direction * Speed * Time.fixedDeltaTime);
            }
        }

        private void AwakeSnake()
        {
            GroundCheck();
            if (EnemyModel.IsGrounded)
            {
                // Rises about 10 units per second while still touching ground; awakening completes
                // on the first step the ground check fails.
                transform.Translate(Vector3.up * Time.deltaTime * 10);
            }
            else
            {
                direction = 1;
                // Turning off kinematic mode lets physics, including gravity, act on the snake
                // from now on.
                EnemyRigidbody2D.isKinematic = false;
                awaked = true;
                // Drawn above sprites with a lower sorting order once it has emerged.
                gameObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
            }
        }

        protected override void DetectLet()
        {
            letDetector = Physics2D.OverlapCircle(EnemyModel.ColliderDetector.transform.position, 0.5f, WhatIsLet);
        }
    }
}
