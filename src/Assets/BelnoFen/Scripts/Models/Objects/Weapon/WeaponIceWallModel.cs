/*
 * Mount attack that builds an ice wall along the ground in both directions from the player. OnFire
 * checks that the mount can attack and is grounded, then records the start point, segment width
 * and weapon object to clone. It starts two coroutines through the global CoroutineManager, one
 * building leftward and one rightward. Each places up to ProjectilesQty segments WallBuildTime
 * apart and stops early when a WhatIsColldier collider sits where the next segment would go.
 * AttackDelay blocks further attacks for 1.35 s.
 */
using System.Collections;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.Serialization;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.UI;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
    public class WeaponIceWallModel : BaseMountAttackModel<ObjectWeaponIceWall>
    {
        public Sprite WallSprite;
        /// <summary>
        /// Segments per side. Both sides place their first segment at the same x, so the centre
        /// always gets two overlapping segments.
        /// </summary>
        public int ProjectilesQty = 1;
        public float WallBuildTime = 0.1f;
        public LayerMask WhatIsColldier;

        Sprite baseWallSprite;
        bool colliderCheckingLeft;
        bool colliderCheckingRight;
        bool groundCheckingLeft;
        bool groundCheckingRight;
        GameObject projectileLeft;
        GameObject projectileRight;
        float spriteSizeX;
        GameObject weapon;
        float x;
        float y;
        /// <summary>
        /// With WallBuildTime 0.1, up to 13 segments per side (1.3 s) finish before this cooldown
        /// ends. At 14 segments (1.4 s), a new attack could rewrite x, y and weapon while a side is
        /// still building.
        /// </summary>
        float attackDelay = 1.35f;

        public IEnumerator BuildProjectileLeft()
        {
            for (int i = 0; i < ProjectilesQty; i++)
            {
                // Example: x = 5, spriteSizeX = 1 and ProjectilesQty = 3 place left segments at 5,
                // 4 and 3. After each wait it probes 4, 3 and 2.
                projectileLeft = CreateProjectile(weapon.gameObject,
                                                      new Vector3(x - i*spriteSizeX, y));
                yield return new WaitForSeconds(WallBuildTime);

                // A 0.05-radius probe at the next slot. A hit ends this side only; the other
                // coroutine carries on.
                colliderCheckingLeft =
                    Physics2D.OverlapCircle(new Vector2(x - (i + 1)*spriteSizeX, y), 0.05f, WhatIsColldier);

                if (colliderCheckingLeft)
                {
                    yield break;
                }

                // Every segment except the last gets FlipSprite and WallSprite. The last one, or
                // the one placed just before an early stop, keeps the sprite it was cloned with.
                if (i < ProjectilesQty - 1 && projectileLeft)
                {
                    projectileLeft.gameObject.GetComponent<WeaponIceWallController>().FlipSprite(ProjectilesQty - i);
                    projectileLeft.GetComponent<SpriteRenderer>().sprite = WallSprite;
                }
            }

            GlobalSingleton<CoroutineManager>.Instance.StopUnityCoroutine(BuildProjectileLeft);
        }

        public IEnumerator BuildProjectileRight()
        {
            for (int i = 0; i < ProjectilesQty; i++)
            {
                projectileRight = CreateProjectile(weapon.gameObject,
                                                       new Vector3(x + i*spriteSizeX, y));

                // Right-side segments are mirrored by negating their x scale.
                projectileRight.transform.localScale =
                    new Vector3(-projectileRight.transform.localScale.x, projectileRight.transform.localScale.y);
                yield return new WaitForSeconds(WallBuildTime);

                colliderCheckingRight =
                    Physics2D.OverlapCircle(new Vector2(x + (i + 1)*spriteSizeX, y), 0.05f, WhatIsColldier);

                if (colliderCheckingRight)
                {
                    yield break;
                }

                if (i < ProjectilesQty - 1 && projectileRight)
                {
                    projectileRight.gameObject.GetComponent<WeaponIceWallController>().FlipSprite(ProjectilesQty - i);
                    projectileRight.GetComponent<SpriteRenderer>().sprite = WallSprite;
                }
            }

            GlobalSingleton<CoroutineManager>.Instance.StopUnityCoroutine(BuildProjectileRight);
        }

        public override void Start()
        {
            base.Start();
            baseWallSprite = GetComponent<SpriteRenderer>().sprite;
        }

        protected override void OnFire(CharacterPlayer playerCharacter,
                                       GameObject playerGameObject,
                                       Transform weaponTransform,
                                       bool isFacingRight)
        {
            // Failed attempts reset isAttacking to false and start neither the build nor the
            // cooldown.
            if (!GameSessionModel.MountModel.CanAttack || !playerGameObject.GetComponent<MountModel>().IsGrounded)
            {
                playerGameObject.GetComponent<Animator>().SetBool("isAttacking", false);
                return;
            }

            var playerCenter = playerGameObject.GetComponent<Renderer>().bounds.center;
            x = playerCenter.x;
            // The wall is centred horizontally on the player's renderer and sits 0.25 units above
            // the bottom of its bounds.
            y = playerGameObject.GetComponent<Renderer>().bounds.min.y + 0.25f;
            weapon = weaponTransform.gameObject;

            // Segment spacing comes from this model's own sprite width, not from the cloned
            // weapon's.
            spriteSizeX = GetComponent<SpriteRenderer>().bounds.size.x;

            GlobalSingleton<CoroutineManager>.Instance.StartUnityCoroutine(BuildProjectileRight);
            GlobalSingleton<CoroutineManager>.Instance.StartUnityCoroutine(BuildProjectileLeft);

            AudioSystem.PlaySound(SoundWeapon.a_styrako_attack);
            playerGameObject.GetComponent<Animator>().SetBool("isAttacking", true);

            StartCoroutine(AttackDelay());
        }

        IEnumerator AttackDelay()
        {
            GameSessionModel.MountModel.CanAttack = false;
            yield return new WaitForSeconds(attackDelay);
            GameSessionModel.MountModel.CanAttack = true;
        }

        /// <summary>
        /// Clones the given object at the start position and marks the clone's weapon data as
        /// picked before returning it to the build coroutines.
        /// </summary>
        GameObject CreateProjectile(GameObject parent, Vector3 startPosition)
        {
            var instance = Instantiate(parent, startPosition, Quaternion.identity);
            instance.GetComponent<BaseWeaponModel>().AbstractWeaponDataObject.IsPicked = true;

            return instance;
        }
    }
}
