/*
 * Extends the player model for a ridden creature, which registers itself as the session's mount in
 * Awake. Attack first runs the player's own attack. On Ability_A it then fires the mount weapon
 * from WeaponManager, plays a sound chosen by the creature's name, and starts a cooldown that
 * blocks further firing until it ends. When the creature's data is dead, Respawn unregisters the
 * mount and brings back the rider object under the same parent at half health with brief
 * immortality. It passes the rider the mount's position, water state and camera focus, then
 * destroys the mount. Start schedules the inherited starvation tick.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
    public class MountModel : PlayerModel, ICampItem
    {
        
        public Sprite ItemCampAvailableSprite;
        public Sprite ItemCampNotAvailableSprite;

        /// <summary>
        /// Cooldown gate, false from a successful fire until mountAttackDelay seconds pass;
        /// CanAttack is separate and only records whether the last Fire succeeded.
        /// </summary>
        private bool canAttackAgain = true;
        private Animator mountAnimator;
        /// <summary>
        /// Default cooldown in seconds; subclasses change it in Awake before calling base.Awake, as
        /// the mech does.
        /// </summary>
        protected float mountAttackDelay = 0.4f;
        private Sprite mountWeaponIcon;

        // Properties

        public Animator MountAnimator
        {
            get { return mountAnimator; }
        }

        public Sprite MountWeaponIcon
        {
            get
            {
                // Looked up again from CurrentWeapon's BaseWeaponModel on every read; the field
                // only keeps the last result.
                mountWeaponIcon =
                    CurrentWeapon.GetComponent<BaseWeaponModel>().AbstractWeaponDataObjectIcon;
                return mountWeaponIcon;
            }
        }

        public GameObject Self
        {
            get { return gameObject; }
        }

        // Public functions

        public override void Attack()
        {
            // Runs the player's Attack_B weapon path first, so one call can fire both the rider
            // weapon and the mount weapon.
            base.Attack();

            if (!GameInput.IsGameKeyDown(GameKey.Ability_A))
            {
                gameObject.GetComponent<Animator>().SetBool("isAttacking", false);
                return;
            }

            if (CurrentWeapon == null) return;
            if (!canAttackAgain) return;

            var curWeapon = WeaponManager.Instance.MountWeaponComponent;

            // A failed fire leaves CanAttack false and skips the sound, animation and cooldown.
            if (!curWeapon.Fire(DataObject, gameObject, CurrentWeapon, IsFacingRight))
            {
                CanAttack = false;
                return;
            }

            CanAttack = true;

            var weaponName = DataObject.Name;
            // The sound depends on the creature data's Name; any name not listed fires with no
            // sound.
            switch (weaponName)
            {
                case "Ankilo":
                    AudioSystem.PlaySound(SoundWeapon.a_ankilo_attack);
                    break;
                case "Tyrano":
                    AudioSystem.PlaySound(SoundWeapon.a_tyrano_attack);
                    break;
                case "Styrako":
                    AudioSystem.PlaySound(SoundWeapon.a_styrako_attack);
                    break;
                case "Mech":
                    AudioSystem.PlaySound(SoundWeapon.a_mech_attack);
                    break;
            }

            gameObject.GetComponent<Animator>().SetBool("isAttacking", true);

            StartCoroutine(AttackDelay(mountAttackDelay));
        }

        public Sprite GetItemCampAvailableSprite()
        {
            return ItemCampAvailableSprite;
        }

        public Sprite GetItemCampNotAvailableSprite()
        {
            return ItemCampNotAvailableSprite;
        }


        public override void Respawn()
        {
            // Respawn is reached every frame through the inherited Update, so it does nothing
            // until the mount's data is dead.
            if (!DataObject.IsDead)
            {
                return;
            }

            // Unregistering lets the rider's Starve take its unmounted path again, which checks
            // MountModel against null.
            GameSessionModel.MountModel = null;

            // The rider is found by object name among the children of this mount's parent; if it
            // is not found, reading gameObject throws.
            var playerSpawn = transform.parent.FindChild("a_player(Clone)").gameObject;
            var playerModel = playerSpawn.GetComponent<PlayerModel>();
            // The rider returns at half its maximum health; for example, HealthMax 100 gives 50.
            playerModel.DataObject.Health = playerModel.DataObject.HealthMax * 0.5f;
            playerSpawn.SetActive(true);

            // Coroutines started on a MonoBehaviour stop when its object is destroyed, so running
            // this on the CoroutineManager lets it outlive the Destroy below.
            GlobalSingleton<CoroutineManager>.Instance.StartUnityCoroutine(() => playerModel.ImmortalityCoroutine(1.5f));

            playerModel.MovementController.IsInWater = MovementController.IsInWater;
            playerSpawn.transform.position = transform.position;
            GameSessionModel.PlayerModel.IsRidingMount = false;

            PlayerGUIController.Instance.RefreshCurrentPlayer();
            PlayerGUIController.Instance.SetDefaultMountWeaponIcon();

            UnityEngine.Camera.main.GetComponent<CameraMovementController>().Target = playerSpawn.transform;

            // Removed from the session's items before the object is destroyed.
            GameSessionModel.RemoveItem(this);
            Destroy(gameObject);
        }

        // Private functions

        protected override void Start()
        {
            // base.Start is not called, so the mount does not replace
            // GameSessionModel.PlayerModel; only the blink controller, the starve schedule and the
            // animator are set up.
            blinkController = GetComponent<EffectBlinkController>();
            // Starve runs every starveSpeedInSec after 1 second; because the registered mount is
            // this object, each tick applies CreatureStarveDamage.
            InvokeRepeating("Starve", 1.0f, starveSpeedInSec);

            blinkController = GetComponent<EffectBlinkController>();

            mountAnimator = GetComponent<Animator>();
        }

        private IEnumerator AttackDelay(float time)
        {
            canAttackAgain = false;

            yield return new WaitForSeconds(time);

            canAttackAgain = true;
        }


        /// <summary>
        /// Registers the mount after base setup; subclass Awake methods set their own fields and
        /// then call this.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            GameSessionModel.MountModel = this;
        }
    }
}
