/*
 * Mount bubble attack that fires one projectile from just outside the player object's renderer
 * bounds and moves it along a sine wave. OnFire spawns and configures the projectile. When the
 * mount is not in water, it also sets the projectile controller's DestroingTime to 0.1 and calls
 * DestroyProjectile. Each FixedUpdate then advances a centre point horizontally and starts
 * EnableSin. Each EnableSin, 0.05 s later, places the projectile at that centre plus a vertical
 * sine offset.
 */
using System.Collections;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.Interfaces;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
    public class WeaponBubleModel : BaseMountAttackModel<ObjectWeaponPlesioBuble>
    {
        int direction;
        float frequency = 6f;
        float magnitude = 1f;
        BaseWeaponModel projectile;
        Vector3 projectileStartPosition;

        protected override void OnFire(CharacterPlayer playerCharacter,
                                       GameObject playerGameObject,
                                       Transform weaponTransform,
                                       bool isFacingRight)
        {
            float startPoint;
            if (isFacingRight)
            {
                // The spawn point lies 0.01 plus OffsetX beyond the renderer edge on the facing
                // side, so the bubble starts clear of the player.
                startPoint = playerGameObject.GetComponent<Renderer>().bounds.max.x + 0.01f + OffsetX;
            }
            else
            {
                startPoint = playerGameObject.GetComponent<Renderer>().bounds.min.x - 0.01f - OffsetX;
            }

            projectile = (BaseWeaponModel)Instantiate(
                WeaponManager.Instance.MountWeaponComponent,
                new Vector3(startPoint, playerGameObject.transform.position.y + OffsetY),
                Quaternion.identity);

            if (!GameSessionModel.MountModel.MovementController.IsInWater)
            {
                projectile.GetComponent<WeaponController>().DestroingTime = 0.1f;
                projectile.GetComponent<WeaponController>().DestroyProjectile();
            }

            projectileStartPosition = projectile.transform.position;
            projectile.GetComponent<BaseWeaponModel>().AbstractWeaponDataObject.IsPicked = true;

            Vector2 projectileScale = projectile.transform.localScale;
            var projectileRigidbody = projectile.GetComponent<Rigidbody2D>();
            projectileRigidbody.angularVelocity = 30*Time.deltaTime;
            projectileRigidbody.isKinematic = false;
            // Zero gravity keeps the non-kinematic body from falling, since EnableSin sets its
            // position directly.
            projectileRigidbody.gravityScale = 0;

            direction = !isFacingRight ? -1 : 1;
            // A negative x scale mirrors the sprite for a left-facing shot.
            projectileScale.x = direction*projectileScale.x;
            projectile.transform.localScale = projectileScale;

            AudioSystem.PlaySound(SoundWeapon.a_plesio_attack);
            projectilesCounter++;
        }

        IEnumerator EnableSin()
        {
            yield return new WaitForSeconds(0.05f);
            if (projectile != null)
            {
                // The vertical swing is ±magnitude, 1 unit, with angular frequency 6, which gives
                // a period of about 1.05 s (2π / 6).
                projectile.transform.position = projectileStartPosition +
                                                Vector3.up * Mathf.Sin(Time.time * frequency) *
                                                magnitude;
            }
        }

        void FixedUpdate()
        {
            // ReferenceEquals skips only a field that was never assigned. A destroyed projectile
            // still passes this test; the Unity null check in EnableSin guards its use.
            if (ReferenceEquals(projectile, null))
            {
                return;
            }

            // The centre moves along this model's own right axis, not the projectile's. With
            // ProjectileSpeed 10 and a 0.02 s step it advances 0.2 units per step.
            projectileStartPosition += direction*transform.right*Time.fixedDeltaTime*ProjectileSpeed;
            StartCoroutine(EnableSin());
        }
    }
}
