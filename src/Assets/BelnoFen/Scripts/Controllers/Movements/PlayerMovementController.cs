/*
 * Runs the player's physics each fixed step, with Rigidbody2D gravity turned off in Awake. Left
 * and right keys become a direction of -1, 0 or 1, and the active environment strategy turns that
 * into horizontal motion. ProcessJump then sets vertical velocity from a timed jump curve, or
 * eases it toward GravityVelocity. Update catches the jump key press and fills the state
 * ProcessJump reads. The strategy is chosen again each fixed step from IsInWater, and its Apply
 * runs only when the instance actually changes.
 */
using System;
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Utils;
using Assets.BelnoFen.Scripts.Controllers.Movements.Environment;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements
{
    public class PlayerMovementController : MonoBehaviour
    {
#pragma warning disable 109
        public Animator Animator;
#pragma warning restore 109
        private float currentJumpVelocityMultiplier;
        private int direction;
        /// <summary>
        /// float.MaxValue marks "no jump in progress": it fails both the MinJumpDuration and
        /// MaxJumpDuration comparisons in ProcessJump.
        /// </summary>
        private float jumpCurrentDuration = float.MaxValue;

        private Environment.IEnvironmentMovementController environmentMovementController;
        public float GravityLerpSpeed = 5;

        public float GravityVelocity = -50;

        private bool isAttacking;

        private bool isInWater;

        private bool isJumpButtonPressed;

        private bool isMoving;
        public float JumpVelocityMultiplier = 45f;
        public float MaxJumpDuration = 0.35f;
        public float MinJumpDuration = 0.06f;
        public float MovementSpeed = 1f;
        private PlayerModel player;
        private Rigidbody2D playerRigidbody2D;

        public int Direction
        {
            get { return direction; }
        }

        public Environment.IEnvironmentMovementController EnvironmentMovementController
        {
            get { return environmentMovementController; }
            set
            {
                // A null value falls back to the default strategy.
                if (value == null)
                {
                    value = DefaultMovementController.Instance;
                }

                // FixedUpdate assigns this every step, so this check keeps Apply from rerunning
                // unless the strategy really changes.
                if (environmentMovementController == value)
                {
                    return;
                }

                environmentMovementController = value;
                environmentMovementController.Apply(this);
            }
        }

        public bool IsAttacking
        {
            get { return isAttacking; }
            set { isAttacking = value; }
        }

        public bool IsInWater
        {
            get { return isInWater; }
            set { isInWater = value; }
        }

        public bool IsMoving
        {
            get { return isMoving; }
            set { isMoving = value; }
        }

        public float JumpPowerMultiplier { get; set; }

        public PlayerModel Player
        {
            get { return player; }
            set { player = value; }
        }

        public Rigidbody2D PlayerRigidbody2D
        {
            get { return playerRigidbody2D; }
        }

        public bool IsCollideWithGround()
        {
            // The Collider2D result converts to true when any collider in WhatIsGround overlaps
            // the ground circle.
            return Physics2D.OverlapCircle(player.GroundCheck.position, player.GroundRadius, player.WhatIsGround);
        }

        public void OnLevelFinish()
        {
            StartCoroutine(LevelFinishCoroutine());
        }

        public virtual void ProcessMove()
        {
            if (player.AbstractBaseCharacterModel.IsDead)
            {
                // Once dead, Unity's own gravity takes over for the body, since the manual gravity
                // in ProcessJump is no longer the only vertical force.
                PlayerRigidbody2D.gravityScale = 1f;
                return;
            }
            // In water the player always counts as grounded, so the jump key works at any depth
            // and acts as a swim stroke.
            player.IsGrounded = isInWater ? true : IsCollideWithGround();
            bool isLeftKeyPressed = GameInput.IsGameKeyHold(GameKey.Left);
            bool isRightKeyPressed = GameInput.IsGameKeyHold(GameKey.Right);

            // Holding both keys gives -1 + 1 = 0, so the player stands still.
            direction = isLeftKeyPressed ? -1 : 0;
            if (isRightKeyPressed)
                direction += 1;
            isMoving = direction != 0 && !player.AbstractCharacterPlayerModel.IsDead;
            environmentMovementController.Move(this);
        }

        protected virtual void Awake()
        {
            playerRigidbody2D = gameObject.GetComponent<Rigidbody2D>();
            // Zero gravity scale leaves vertical motion entirely to ProcessJump.
            playerRigidbody2D.gravityScale = 0;
            Animator = gameObject.GetComponent<Animator>();
            player = gameObject.GetComponent<PlayerModel>();
            if (!player)
                throw new Exception("Player prefab not found!");
            environmentMovementController = DefaultMovementController.Instance;
        }

        // Y = 1 - log( 50 * (X^3.2) + 1) / 0.95
        private float CalculateJumpPower(float time)
        {
            // Uses the natural log. At t = 0 the power factor is 1; at t = 0.1 it is about 0.97;
            // it reaches 0 near t = 0.34 and turns negative after that.
            return (float)(1 - Math.Log(50 * Math.Pow(time, 3.2) + 1) / 0.95);
        }

        private void FixedUpdate()
        {
            if (!player.UpdateEnabled)
                return;
            ProcessMove();
            ProcessJump();
            // A strategy set elsewhere is replaced here on the next step by underwater or default.
            EnvironmentMovementController =
                isInWater
                    ? UnderwaterMovementController.Instance
                    : DefaultMovementController.Instance;
            if (GameInput.IsGameKeyHold(GameKey.Down) && isInWater)
            {
                environmentMovementController.MoveDown(this);
            }
        }

        private IEnumerator LevelFinishCoroutine()
        {
            Global.Logger.Write("Started finish level movement coroutine");
            // Loops every physics step, forcing a rightward walk with movement enabled, until the
            // coroutine is stopped or the object is gone.
            while (true)
            {
                player.IsGrounded = true;
                playerRigidbody2D.gravityScale = 1f;
                direction = 1;
                isMoving = true;
                player.CanMove = true;
                environmentMovementController.Move(this);
                yield return new WaitForFixedUpdate();
            }
        }

        private void ProcessJump()
        {
            float jumpPower;
            // Continuing while jumpCurrentDuration is below MinJumpDuration makes even a tap give
            // a hop of at least that length.
            if (isJumpButtonPressed || jumpCurrentDuration < MinJumpDuration)
            {
                jumpPower = 0;
                if (jumpCurrentDuration < MaxJumpDuration)
                {
                    // With multiplier 45 and t = 0.1, the vertical velocity is set to about 45 ×
                    // 0.97 ≈ 43.5.
                    jumpPower = currentJumpVelocityMultiplier*
                               CalculateJumpPower(jumpCurrentDuration);
                    jumpCurrentDuration += Time.fixedDeltaTime;
                }
                else
                {
                    // Past MaxJumpDuration the jump ends for good until the next key press resets
                    // the timer.
                    jumpCurrentDuration = float.MaxValue;
                }
                // Zero or negative power falls through to gravity, which is how the curve's tail
                // near 0.34 s ends the rise.
                if (jumpPower > 0)
                {
                    Vector2 velocity = playerRigidbody2D.velocity;
                    velocity.y = jumpPower;
                    playerRigidbody2D.velocity = velocity;
                    return;
                }
            }
            Vector2 vel = playerRigidbody2D.velocity;
            // Eases toward -50 in the air and -50 / 3 ≈ -16.7 on ground. At a 0.02 s step with
            // lerp speed 5, each step closes 0.1 of the gap, so 0 becomes -5 after one airborne
            // step.
            vel.y = Mathf.Lerp(vel.y, player.IsGrounded ? GravityVelocity/3 : GravityVelocity,
                Time.fixedDeltaTime*GravityLerpSpeed);
            playerRigidbody2D.velocity = vel;
        }

        private void Update()
        {
            if (!player.UpdateEnabled)
                return;
            // Key-down is read per frame in Update, since fixed steps can miss it; IsGrounded
            // comes from the last fixed step.
            if (GameInput.IsGameKeyDown(GameKey.Jump_C, true) && Player.CanJump && Player.IsGrounded)
            {
                if (!IsInWater)
                {
                    AudioSystem.PlaySound(SoundAction.a_generic_jump_01);
                    if (!GameSessionModel.MountModel)
                        Animator.SetTrigger("Jump");
                }
                else
                {
                    AudioSystem.PlaySound(SoundAction.a_swim);
                }
                isJumpButtonPressed = true;
                jumpCurrentDuration = 0f;
                // The multiplier is copied at press time, so a strategy change during the jump
                // does not alter that jump's strength.
                currentJumpVelocityMultiplier = JumpVelocityMultiplier;
                if (IsInWater && !GameSessionModel.MountModel)
                    player.GetComponent<Animator>().SetTrigger("SwimmingUp");     
            }
            if (GameInput.IsGameKeyUp(GameKey.Jump_C))
            {
                // Releasing the key stops the rise after the current step, unless the jump is
                // still under MinJumpDuration.
                isJumpButtonPressed = false;
            }
        }
    }
}
