/*
 * Player boomerang throw, run as a small state machine in FixedUpdate. OnFire clones the current
 * weapon at the player and sets a target MaxAttackDistance units ahead. The clone flies in a
 * straight line to that target, then returns toward the player along a sine arc. In the last tenth
 * of the return it switches to steering toward the player each step. Once returning, it is
 * destroyed within pickup distance of the player or, while still on the arc, on touching a
 * Player-tagged trigger.
 */
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
    public class WeaponBoomerangModel : BaseWeaponModel<ObjectWeaponBoomerang>
    {
        public const float MaxAttackDistance = 20;
        public const float Speed = 40;
        public const float TimeDurationMultiplier = 1;
        /// <summary>
        /// This is a squared distance, so pickup happens within about 1.73 units, the square root
        /// of 3.
        /// </summary>
        public const double PickupDistanceSqr = 3;

        Vector2 currentDirection;
        Vector2 currentTargetPosition;
        int direction;
        bool isFlyingBackAroundPlayer;
        bool isFlyingBackParabolic;
        GameObject player;
        Vector2 previousTargetPosition;
        Transform projectile;
        float time;
        /// <summary>
        /// Seconds the current leg should take. OnFire and each turnaround recompute it as distance
        /// divided by Speed.
        /// </summary>
        float targetTime = 0.5f;

        protected override void OnFire(CharacterPlayer playerCharacter,
                                       GameObject playerGameObject,
                                       Transform weaponTransform,
                                       bool isFacingRight)
        {
            player = playerGameObject;
            // Only one thrown copy is tracked at a time. A new throw replaces projectile, so any
            // earlier copy is no longer moved by this instance.
            projectile = Instantiate(WeaponManager.Instance.CurrentPlayerWeapon.CachedTransform,
                                                  playerGameObject.transform.position, Quaternion.identity) as Transform;

            if (!projectile)
            {
                return;
            }

            projectile.gameObject.layer = 12;
            projectile.GetComponent<BaseWeaponModel>().AbstractWeaponDataObject.IsPicked = true;
            time = 0;
            projectilesCounter++;

            direction = playerGameObject.GetComponent<PlayerModel>().IsFacingRight ? 1 : -1;
            isFlyingBackParabolic = false;
            isFlyingBackAroundPlayer = false;
            float maxDistance = MaxAttackDistance;

            // Example: a player at x = 3 facing left gets a target at x = -17 at the player's
            // height, and targetTime = 20 / 40 = 0.5 s.
            currentTargetPosition = (Vector2)player.transform.position + new Vector2(direction*maxDistance, 0);
            previousTargetPosition = (Vector2)player.transform.position;
            targetTime = TimeDurationMultiplier*(maxDistance/Speed);
        }

        float CalculateParabolicYOffset(float timeProportion)
        {
            // Half a sine wave scaled by 7. It is 0 at the start and end of the leg and peaks at 7
            // units at timeProportion 0.5; 0.25 gives about 4.95.
            float val = timeProportion*Mathf.PI;
            val = Mathf.Sin(val);
            val *= 7f;

            return val;
        }

        bool CheckProjectilePickup()
        {
            var distanceSqr = (projectile.position - player.transform.position).sqrMagnitude;

            if (distanceSqr > PickupDistanceSqr)
            {
                return false;
            }

            Destroy(projectile.gameObject);

            return true;
        }

        /// <summary>
        /// Order matters here. Pickup is checked before any movement, the homing phase skips the
        /// linear step, and the turnaround below runs only once timeLocal reaches 1.
        /// </summary>
        void FixedUpdate()
        {
            if (projectile == null)
            {
                return;
            }

            projectile.GetChild(0).Rotate(Vector3.forward, 25);

            if (isFlyingBackParabolic || isFlyingBackAroundPlayer)
            {
                // if boomerang already returned, but didn't intersect with player, check distance
                if (CheckProjectilePickup())
                {
                    return;
                }
            }

            // if closed to player in "angry state", we don't need to calculate parabolic trajectory - just go back
            if (isFlyingBackAroundPlayer)
            {
                ProjectileFlyAroundPlayer();
                return;
            }

            var originalProjectilePosition = projectile.position;
            time += Time.fixedDeltaTime;
            var timeLocal = time/targetTime;

            var projectileDirection = currentTargetPosition - previousTargetPosition;
            // Position is rebuilt from the leg's start each step rather than added to, so the arc
            // offset applied next does not accumulate.
            projectile.position = previousTargetPosition + projectileDirection*timeLocal;

            if (isFlyingBackParabolic)
            {
                var yOffset = CalculateParabolicYOffset(timeLocal);
                projectile.Translate(0f, yOffset, 0);
            }

            currentDirection = (projectile.position - originalProjectilePosition).normalized;

            if (timeLocal < 1.0)
            {
                // Past 90% of the return arc, control passes to ProjectileFlyAroundPlayer, which
                // keeps homing until pickup.
                if (isFlyingBackParabolic && timeLocal > 0.9) //  fly back delta
                {
                    isFlyingBackAroundPlayer = true;
                    isFlyingBackParabolic = false;
                }

                return;
            }

            // boomerang target reached
            isFlyingBackParabolic = true;
            time = 0;
            var distance = (player.transform.position - projectile.position).magnitude;
            targetTime = TimeDurationMultiplier*(distance/Speed);
            previousTargetPosition = projectile.position;
            currentTargetPosition = player.transform.position;
        }

        void OnTriggerEnter2D(Collider2D collider2D)
        {
            // The trigger ends the flight only on the arc. In the homing phase, only the distance
            // check in FixedUpdate does.
            if (!isFlyingBackParabolic)
            {
                return;
            }

            if (collider2D.tag != "Player")
            {
                return;
            }

            Destroy(projectile.gameObject);
        }

        void ProjectileFlyAroundPlayer()
        {
            Vector2 targetDirection = player.transform.position - projectile.position;
            targetDirection.Normalize();
            // The turn rate is 2.5π radians per second. With a 0.02 s step that is about 0.157 rad
            // (9°) per step, while Translate moves 40 × 0.02 = 0.8 units.
            float rotationAcceleration = Time.fixedDeltaTime*Mathf.PI*2.5f*TimeDurationMultiplier;
            currentDirection = Vector3.RotateTowards(currentDirection, targetDirection, rotationAcceleration, 0);
            currentDirection.Normalize();
            projectile.Translate(currentDirection*(Speed*Time.fixedDeltaTime/TimeDurationMultiplier));
        }
    }
}
