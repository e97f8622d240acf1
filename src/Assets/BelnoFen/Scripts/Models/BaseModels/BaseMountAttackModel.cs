/*
 * Mount's ranged attack. OnFire spawns the weapon manager's MountWeaponComponent just outside the
 * rider's renderer bounds, makes it a gravity-free dynamic body and launches it sideways with an
 * impulse, adding each shot to the inherited projectilesCounter. Start subscribes to the manager's
 * ProjectileDestroyed event and OnDisable unsubscribes. Each destroyed "MountProjectile" lowers
 * the count, and when it reaches zero the session mount's CanAttack is set back to true.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    public abstract class BaseMountAttackModel<TDataObject> : BaseWeaponModel
        where TDataObject : BaseWeapon
    {
        /// <summary>
        /// There is no new() constraint here, so this is not created automatically and must be
        /// assigned, for example in the inspector.
        /// </summary>
        public TDataObject DataObject;

        public float OffsetX;
        public float OffsetY;

        public Sprite WeaponIcon;
        protected MountModel mount;

        /// <summary>
        /// Null until Start runs, so CachedTransform returns null before then.
        /// </summary>
        private Transform cachedTransform;

        public float projectileSpeed = 1;
        private bool isRightDirection = true;

        public override BaseWeapon AbstractWeaponDataObject { get { return DataObject; } }
        public override Sprite AbstractWeaponDataObjectIcon { get { return WeaponIcon; } }

        public override Transform CachedTransform { get { return cachedTransform; } }

        public override GameObject GameObject { get { return gameObject; } }

        public MountModel Mount
        {
            get { return mount; }
            set
            {
                if (mount == value)
                {
                    return;
                }

                mount = value;
            }
        }

        public override string PrefabName { get { return name; } }

        public float ProjectileSpeed
        {
            get { return projectileSpeed; }
            set
            {
                if (projectileSpeed == value)
                {
                    return;
                }

                projectileSpeed = value;
            }
        }

        public void OnDisable()
        {
            // Skips unsubscribing when no manager instance is available.
            if (!SceneSingleton<WeaponManager>.Instance)
            {
                return;
            }

            SceneSingleton<WeaponManager>.Instance.ProjectileDestroyed -= ReduceProjectileCounter;
        }

        public void ReduceProjectileCounter(GameObject projectile)
        {
            if (projectile.tag != "MountProjectile")
            {
                return;
            }

            // The count never goes below zero; while it is zero, each further mount projectile
            // destroyed still re-enables attack.
            if (projectilesCounter > 0)
            {
                projectilesCounter--;              
            }

            if (projectilesCounter == 0)
            {
                GameSessionModel.MountModel.CanAttack = true;
            }
        }

        /// <summary>
        /// Overrides must call this base Start; otherwise the event is never subscribed, the
        /// counter never falls and CachedTransform stays null.
        /// </summary>
        public virtual void Start()
        {
            cachedTransform = transform;
            SceneSingleton<WeaponManager>.Instance.ProjectileDestroyed += ReduceProjectileCounter;
        }

        protected override void OnFire(CharacterPlayer playerCharacter, GameObject playerGameObject, Transform weaponTransform, bool isFacingRight)
        {
            float x;
            if (isFacingRight)
            {
                // Spawns just past the rider's right edge: with bounds.max.x 3 and OffsetX 0.5, x
                // is 3 + 0.01 + 0.5 = 3.51; the left case mirrors this from bounds.min.x.
                x = playerGameObject.GetComponent<Renderer>().bounds.max.x + 0.01f + OffsetX;
            }
            else
            {
                x = playerGameObject.GetComponent<Renderer>().bounds.min.x - 0.01f - OffsetX;
            }

            BaseWeaponModel projectile = (BaseWeaponModel) Instantiate(SceneSingleton<WeaponManager>.Instance.MountWeaponComponent,
                new Vector3(x, playerGameObject.transform.position.y +OffsetY, 0), Quaternion.identity);

            projectile.AbstractWeaponDataObject.IsPicked = true;

            var scale = (Vector2) projectile.transform.localScale;

            var rigidbody = projectile.GetComponent<Rigidbody2D>();
            // 360/12 is integer division giving 30, so the spin is 30 times the frame time, e.g.
            // about 0.5 at 60 frames per second.
            rigidbody.angularVelocity = 360/12 * Time.deltaTime;
            rigidbody.isKinematic = false;
            // Zero gravity keeps the shot flying level after its single horizontal impulse.
            rigidbody.gravityScale = 0;

            if (isFacingRight)
            {
                projectile.transform.localScale = scale;
                rigidbody.AddForce(Vector2.right * ProjectileSpeed, ForceMode2D.Impulse);               
            }
            else
            {
                // Negating the x scale mirrors the projectile to face left.
                scale.x = -scale.x;
                projectile.transform.localScale = scale;
                rigidbody.AddForce(-Vector2.right * ProjectileSpeed, ForceMode2D.Impulse);
            }

            projectilesCounter += 1;
        }
    }
}
