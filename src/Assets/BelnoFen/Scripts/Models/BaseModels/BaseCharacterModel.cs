/*
 * Shared base for characters: it keeps a data object whose Health is filled to HealthMax in Awake,
 * gets the Rigidbody2D in Start, and exposes movement and state flags that subclasses and other
 * scripts read and set. Each setter acts only on a real change. That lets IsFacingRight flip the
 * sprite once per turn and lets IsGrounded record the take-off time only when the character leaves
 * the ground. The Unity message methods are empty virtual hooks for subclasses.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using UnityEngine;
using System;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    [Serializable]
    public abstract class BaseCharacterModel<TDataObject> : MonoBehaviour where TDataObject : BaseCharacter
    {
        private bool canJump = true;
        private bool canMove = true;
        private bool canAttack = true;
        /// <summary>
        /// Not created here; it must be assigned, for example in the inspector, before Awake writes
        /// Health through it.
        /// </summary>
        public TDataObject DataObject;
        public float GroundRadius = 0.75f;
        public Transform GroundCheck;
        public LayerMask WhatIsGround;
        private bool isGrounded = false;
        private bool facingRight = true;
        private bool isCollidingWall = false;
        /// <summary>
        /// Time.time of the last change from grounded to airborne; it stays 0 until the first
        /// take-off.
        /// </summary>
        private float takeOffTime = 0f;

        protected Rigidbody2D PlayerRigidbody2D;

        protected virtual void Awake()
        {
            DataObject.Health = DataObject.HealthMax;
        }

        protected virtual void Start()
        {
            // Stays null until Start runs, so subclasses cannot use it from Awake.
            PlayerRigidbody2D = GetComponent<Rigidbody2D>();
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnCollisionEnter2D(Collision2D collision2D)
        {
        }

        protected virtual void OnCollisionExit2D(Collision2D collision2D)
        {

        }

        protected virtual void OnCollisionStay2D(Collision2D collision2D)
        {

        }

        public float TakeOffTime
        {
            get { return takeOffTime; }
            set { takeOffTime = value; }
        }

        public bool CanJump
        {
            get { return canJump; }
            set
            {
                if (canJump == value)
                {
                    return;
                }

                canJump = value;
            }
        }

        public bool CanMove
        {
            get { return canMove; }
            set
            {
                if (canMove == value)
                {
                    return;
                }

                canMove = value;
            }
        }

        public bool CanAttack
        {
            get { return canAttack; }
            set
            {
                if (canAttack == value)
                {
                    return;
                }

                canAttack = value;
            }
        }

        public bool IsFacingRight
        {
            get { return facingRight; }
            set
            {
                if (facingRight == value)
                {
                    return;
                }

                facingRight = value;

                // Mirrors the whole object by negating the x scale, e.g. 1 becomes -1 when turning
                // left and goes back to 1 when turning right; the guard above stops repeated sets
                // from toggling it again.
                var localScale = transform.localScale;
                localScale.x *= -1;
                transform.localScale = localScale;
            }
        }

        public bool IsGrounded
        {
            get { return isGrounded; }
            set
            {
                if (isGrounded == value)
                {
                    return;
                }

                isGrounded = value;

                if (!isGrounded)
                {
                    // Only the grounded-to-airborne change records a time; landing keeps the last
                    // take-off time.
                    takeOffTime = Time.time;
                }
            }
        }

        public bool IsCollidingWall
        {
            // Reports no wall contact while grounded, even when the stored flag is true, so wall
            // contact counts only in the air.
            get { return !isGrounded && isCollidingWall; }
            set
            {
                if (isCollidingWall == value)
                {
                    return;
                }

                isCollidingWall = value;
            }
        }

        public virtual void Die()
        {
            // Only zeroes Health; overrides add whatever else dying should do.
            DataObject.Health = 0;
        }

        public void DownThroughPlatform(Collision2D collision2D)
        {
        }
    }
}
