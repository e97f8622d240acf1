/*
 * Base for the player's thrown weapons. OnFire clones the current player weapon's cached transform
 * at the player's position and keeps it from hitting the player's own colliders. It throws the
 * clone in an upward arc that carries the player's horizontal speed, and adds the throw to the
 * inherited projectilesCounter. Start caches the transform and subscribes to the weapon manager's
 * ProjectileDestroyed event, which lowers the count for each destroyed "PlayerWeapon"; OnDisable
 * unsubscribes.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    public abstract class BaseWeaponModel<TDataObject> : BaseWeaponModel
        where TDataObject : BaseWeapon, new()
    {
        public bool RotateProjectile;
        public Sprite WeaponIcon;
        protected WeaponController weaponController;
        /// <summary>
        /// Set in Start. OnFire clones CurrentPlayerWeapon.CachedTransform, so that weapon must
        /// already have run Start or Instantiate gets null.
        /// </summary>
        private Transform cachedTransform;
        public readonly TDataObject DataObject = new TDataObject();
        public float ProjectilesSpeed = 1;
        
        public override BaseWeapon AbstractWeaponDataObject
        {
            get { return DataObject; }
        }

        public override Sprite AbstractWeaponDataObjectIcon
        {
            get { return WeaponIcon; }
        }

        public override Transform CachedTransform { get { return cachedTransform; } }

        public override GameObject GameObject { get { return gameObject; } }

        public override string PrefabName
        {
            get { return name; }
        }

        public void OnDisable()
        {
            if (SceneSingleton<WeaponManager>.Instance)
            {
                SceneSingleton<WeaponManager>.Instance.ProjectileDestroyed -= ReduceProjectileCounter;
            }
        }

        public void ReduceProjectileCounter(GameObject weapon)
        {
            if (weapon.tag != "PlayerWeapon")
            {
                return;
            }

            // Other tags are ignored, and the count never drops below zero.
            if (projectilesCounter > 0)
            {
                projectilesCounter -= 1;
            }
        }

        public void Start()
        {
            cachedTransform = transform;
            SceneSingleton<WeaponManager>.Instance.ProjectileDestroyed += ReduceProjectileCounter;
        }

        protected override void OnFire(CharacterPlayer playerCharacter, GameObject playerGameObject, Transform weaponTransform, bool isFacingRight)
        {
            var projectile =
                Instantiate(SceneSingleton<WeaponManager>.Instance.CurrentPlayerWeapon.CachedTransform,
                playerGameObject.transform.position, Quaternion.identity) as Transform;
          
            // If the clone does not cast to Transform, nothing else happens and the counter is not
            // raised.
            if (projectile == null)
            {
                return;
            }

            // Excludes both the player's box collider and circle collider, so the throw does not
            // hit its thrower.
            Physics2D.IgnoreCollision(projectile.GetComponent<Collider2D>(), playerGameObject.GetComponent<BoxCollider2D>());
            Physics2D.IgnoreCollision(projectile.GetComponent<Collider2D>(), playerGameObject.GetComponent<CircleCollider2D>());
            projectile.gameObject.layer = 12;
            projectile.GetComponent<BaseWeaponModel>().AbstractWeaponDataObject.IsPicked = true;
            weaponController = projectile.GetComponent<WeaponController>();
            // A missing WeaponController only logs and pauses the editor; the throw goes on
            // without it.
            if (!weaponController)
            {
                Debug.Log("No controller weapon script on prefab.");
                Debug.Break();
            }

            var rigidbody = projectile.GetComponent<Rigidbody2D>();
            var scale = (Vector2) projectile.transform.localScale;

            rigidbody.isKinematic = false;
            rigidbody.gravityScale = 1;
            // 360/12 is integer division, so this is 30 times the frame time; the torque below
            // reuses this value.
            rigidbody.angularVelocity = 360/12 * Time.deltaTime;

            var direction = !isFacingRight ? -1 : 1;
            
            if (isFacingRight)
            {
                projectile.transform.localScale = scale;
                // Velocity is a fixed arc plus the player's horizontal speed: with
                // ProjectilesSpeed 2 and the player moving right at 3, facing right gives (3 + 3,
                // 1) = (6, 1) and facing left gives (-3 + 3, 1) = (0, 1).
                rigidbody.velocity = new Vector2(1.5f*ProjectilesSpeed, 1) +
                                     new Vector2(playerGameObject.GetComponent<Rigidbody2D>().velocity.x, 0);
            }
            else
            {
                scale.x = -scale.x;
                projectile.transform.localScale = scale;
                rigidbody.velocity = new Vector2(-1.5f*ProjectilesSpeed, 1) +
                                     new Vector2(playerGameObject.GetComponent<Rigidbody2D>().velocity.x, 0);
            }

            if (RotateProjectile)
            {
                // The -5 factor times direction makes the torque negative when facing right and
                // positive when facing left, so the spin flips with the facing.
                rigidbody.AddTorque(rigidbody.angularVelocity * -5 * direction, ForceMode2D.Impulse);
            }
            // This impulse adds to the velocity set above: 15 upward plus ProjectilesSpeed along
            // the facing, e.g. (2, 15) when facing right at speed 2, divided by the body's mass.
            rigidbody.AddForce(new Vector2(0, 15) + (Vector2.right*direction*ProjectilesSpeed), ForceMode2D.Impulse);
            projectilesCounter++;
        }
    }
}
