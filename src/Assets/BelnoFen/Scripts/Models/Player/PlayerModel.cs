/*
 * Controls the on-foot player character. Each Update, while enabled, it runs the base character
 * update, tries an attack and checks for death. Once health is zero it moves the body to a layer
 * meant to ignore collisions, and it refills energy over time. Attack fires WeaponManager's
 * current player weapon when Attack_B is pressed. Touching an enemy or boss applies its damage,
 * then a control timer, temporary immortality and blinking; touching an unpicked weapon collects
 * it. A repeating Starve tick set up in Start drains health and, when no mount is registered,
 * shows a death cloud at low health. Respawn plays the death animation and music, then after three
 * seconds hands off to GameSessionModel.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Player
{
    [Serializable]
    public class PlayerModel : BaseCharacterModel<CharacterPlayer>, ICharacterPlayerModel
    {
        /// <summary>
        /// Optional: Starve checks it for null before using its Animator.
        /// </summary>
        public GameObject DeathCloud;
        /// <summary>
        /// Health lost per starve tick when this object is the registered mount; with the default
        /// 1-second interval, that is 3 health per second.
        /// </summary>
        public float CreatureStarveDamage = 3f;
        /// <summary>
        /// Health lost per starve tick in every other case.
        /// </summary>
        public float SoloStarveDamage = 3f;
        protected EffectBlinkController blinkController;
        private EnemyModel collideWithEnemy;
        /// <summary>
        /// Serialized so it can be assigned in the Inspector; MountModel uses it as the transform
        /// of the weapon it fires.
        /// </summary>
        [SerializeField]
        private Transform currentWeapon;
        private bool isRidingMount;
        private int lastCollidedObjectLayer;
        private PlayerMovementController movementController;
        private GameObject onPlatform;

        [SerializeField]
        protected float starveSpeedInSec = 1f;

        private Sprite weaponIcon;
        /// <summary>
        /// True by default; BossLevelManager switches it off for boss fights, which stops all
        /// starve damage.
        /// </summary>
        private bool isStarving = true;

        private bool updateEnabled = true;

        /// <summary>
        /// Explicit interface member, reachable only through ICharacterPlayerModel; the satiety
        /// value is passed straight to RestoreHealth.
        /// </summary>
        void ICharacterPlayerModel.EatFood(float satietyValue)
        {
            AudioSystem.PlaySound(SoundAction.d_food_pickup_01);
            DataObject.RestoreHealth(satietyValue);
        }

        /// Properties
        public CharacterPlayer AbstractBaseCharacterModel
        {
            get { return DataObject; }
        }

        public CharacterPlayer AbstractCharacterPlayerModel
        {
            get { return DataObject; }
        }

        public Transform CurrentWeapon
        {
            get { return currentWeapon; }
        }

        public bool IsRidingMount
        {
            get { return isRidingMount; }
            set
            {
                if (isRidingMount == value) return;

                isRidingMount = value;
            }
        }

        public bool IsStarving
        {
            get { return isStarving; }
            set { isStarving = value; }
        }

        public PlayerMovementController MovementController
        {
            get
            {
                // Looks the component up on first access and reuses it after that.
                return movementController ?? (movementController = GetComponent<PlayerMovementController>());
            }
        }

        public bool UpdateEnabled
        {
            // Also false while the scene is fading out; Update checks the raw field rather than
            // this property, so the fade condition applies only to callers of the property.
            get { return updateEnabled && !SceneManager.IsFadeOut; }
            set { updateEnabled = value; }
        }

        public Sprite WeaponIcon
        {
            get
            {
                // Taken from WeaponManager's current player weapon on every read, not from this
                // object's own weapon.
                weaponIcon =
                    WeaponManager.Instance.CurrentPlayerWeapon.AbstractWeaponDataObjectIcon;
                return weaponIcon;
            }
        }

        /// Public functions

        public virtual void Attack()
        {
            if (DataObject.IsDead) return;

            var animator = GetComponent<Animator>();

            // When the key is not pressed, the attack animation flag is cleared and nothing fires.
            if (!GameInput.IsGameKeyDown(GameKey.Attack_B))
            {
                animator.SetBool("PlayerAttack", false);
                return;
            }

            if (WeaponManager.Instance == null) return;

            var curWeapon = WeaponManager.Instance.CurrentPlayerWeapon;
            if (curWeapon == null) return;

            // The weapon receives its own cached transform; a failed fire sets CanAttack false and
            // skips the animation.
            if (!curWeapon.Fire(DataObject, gameObject, curWeapon.CachedTransform, IsFacingRight))
            {
                CanAttack = false;
                return;
            }

            CanAttack = true;

            animator.SetBool("PlayerAttack", true);
        }

        public void CollectGem(int gemValue)
        {
            AudioSystem.PlaySound(SoundAction.d_gem_pickup_01);
            GameSessionModel.TempGems += gemValue;
        }

        public void CollectWeapon(BaseWeaponModel weapon)
        {
            AudioSystem.PlaySound(SoundAction.d_generic_pickup_01);

            EffectPickUpItemController.Instance.ShowPickUpAnimation(weapon.gameObject);

            WeaponManager.Instance.CollectWeapon(weapon);
        }

        /// <summary>
        /// Schedules CanMove back on after 0.5 seconds, grants 1.5 seconds of immortality and
        /// starts the blink effect, all at once.
        /// </summary>
        public void EffectsByDamageTaken()
        {
            StartCoroutine(EnableControl(0.5f));
            Immortality();
            StartCoroutine(blinkController.CharacterBlink());
        }

        public void Immortality()
        {
            StartCoroutine(ImmortalityCoroutine(1.5f));
        }

        /// <summary>
        /// Public so MountModel can run it for the rider; with overlapping runs, the earliest one
        /// to finish clears Immortal, so hits at 0 and 1 second end immortality at 1.5 seconds.
        /// </summary>
        public IEnumerator ImmortalityCoroutine(float timer)
        {
            DataObject.Immortal = true;
            yield return new WaitForSeconds(timer);
            DataObject.Immortal = false;
        }

        public virtual void Respawn()
        {
            // Once the Death flag is set, this returns early, so although Update calls it every
            // frame, the steps below run once per death.
            if (!AbstractCharacterPlayerModel.IsDead || GetComponent<Animator>().GetBool("Death"))
            {
                return;
            }

            MovementController.PlayerRigidbody2D.gravityScale = 1.0f;

            CanMove = false;
            CanJump = false;
            IsGrounded = true;

            var animator = GetComponent<Animator>();

            var deadState = animator.GetCurrentAnimatorStateInfo(0);
            // Death is set only if the animator is not already in the Death or PlayerIsDead state.
            if (!deadState.IsName("Death"))
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerIsDead"))
                {
                    animator.SetBool("Death", true);
                }
            }

            Global.Logger.Write("Player dead. Reloading current level: Map.");
            BaseMusicManager<DinocideMusicManager>.Instance.PlayMusicById(MusicId.Defeat, false);
            // After three seconds, GameSessionModel.OnPlayerCharacterDeath takes over.
            StartCoroutine(OnDeathCoroutine());
        }

        public void Starve()
        {
            if (!isStarving)
            {
                return;
            }

            // The death cloud is handled only when no mount is registered.
            if (GameSessionModel.MountModel == null)
            {
                var animator = DeathCloud == null ? null : DeathCloud.GetComponent<Animator>();
                // The cloud appears for health above 0 and up to 20 when not immortal; for
                // example, 15 shows it. The trigger fires only if the cloud is not already
                // appearing or playing, so later ticks do not restart it.
                if (DataObject.Health > 0 &&
                    DataObject.Health <= 20 && !DataObject.Immortal && animator != null)
                {
                    DeathCloud.SetActive(true);

                    var cloudClip = animator.GetCurrentAnimatorStateInfo(0);
                    if (!cloudClip.IsName("Death Cloud Appear"))
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Death Cloud"))
                        {
                            animator.SetTrigger("Death Cloud");
                        }
                    }
                }

                // Above 20 the cloud is hidden; at 0 or below it is left as it was.
                if (DataObject.Health > 20 && animator != null)
                {
                    DeathCloud.SetActive(false);
                }
            }

            // Only the registered mount itself gets CreatureStarveDamage; every other object gets
            // SoloStarveDamage.
            var damage = GameSessionModel.MountModel == this ? CreatureStarveDamage : SoloStarveDamage;

            DataObject.TakeDamage(damage);
        }

        protected IEnumerator EnableControl(float timer)
        {
            yield return new WaitForSeconds(timer);
            CanMove = true;
        }

        /// <summary>
        /// Leaving any collision clears the wall flag before platform handling.
        /// </summary>
        protected override void OnCollisionExit2D(Collision2D collision2D)
        {
            IsCollidingWall = false;
            DownThroughPlatform(collision2D);
        }

        protected virtual void OnEnable()
        {
        }

        protected override void Start()
        {
            base.Start();
            blinkController = GetComponent<EffectBlinkController>();
            GameSessionModel.PlayerModel = this;
            // Scheduled by method name, with the first tick after 1 second.
            InvokeRepeating("Starve", 1.0f, starveSpeedInSec);
        }


        /// <summary>
        /// Applies the damage to the character data, then starts the control, immortality and blink
        /// effects.
        /// </summary>
        public void TakeDamage(int damage, GameObject damageDealer)

        {
            DataObject.TakeDamage(damage);

            EffectsByDamageTaken();
        }

        /// <summary>
        /// Skipped completely while updateEnabled is false, including energy regeneration.
        /// </summary>
        protected override void Update()
        {
            if (!updateEnabled)
            {
                return;
            }

            base.Update();

            // Attack runs before Respawn each frame; Respawn guards itself and does nothing while
            // the character is alive.
            Attack();
            Respawn();

            if (collideWithEnemy != null)
            {
            }
            else
            {
                collideWithEnemy = null;
            }

            // Runs every frame while health is at or below zero.
            if (DataObject.Health <= 0)
            {
                IgnoreCollisionAfterDeath();
            }

            // Energy rises by the elapsed frame time times the recovery rate, with no cap applied
            // here; for example, a rate of 10 at 60 fps adds about 0.167 per frame.
            DataObject.Energy += Time.deltaTime * DataObject.EnergyRecoverPerSecond;
        }

        private void IgnoreCollisionAfterDeath()
        {
            // Layer 17 is applied to this object and its direct children only, because iterating a
            // Transform yields only immediate children.
            gameObject.layer = 17;
            foreach (Transform child in gameObject.transform)
            {
                child.gameObject.layer = 17;
            }
        }

        private IEnumerator OnDeathCoroutine()
        {
            yield return new WaitForSeconds(3f);
            GameSessionModel.OnPlayerCharacterDeath();
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            // A weapon is collected only while its data says it is not picked; CollectWeapon
            // handles the sound, effect and WeaponManager, and the session records the item.
            if (collider2D.tag == "PlayerWeapon")
            {
                var weapon = collider2D.gameObject.GetComponent<BaseWeaponModel>();
                if (weapon != null && weapon.AbstractWeaponDataObject.IsPicked == false)
                {
                    CollectWeapon(weapon);
                    GameSessionModel.CollectItem(weapon);
                }
            }

            if ((collider2D.gameObject.tag == "Enemy") || (collider2D.gameObject.tag == "Boss"))
            {
                var enemy = collider2D.gameObject.GetComponent<EnemyModel>();

                if (!ReferenceEquals(enemy, null))
                {
                    // Contact damage needs at least 1 health; for example, a character at 0.5
                    // takes none.
                    if (DataObject.Health >= 1)
                    {
                        collideWithEnemy = enemy;
                        TakeDamage(enemy.DataObject.Damage, enemy.gameObject);
                    }
                }
            }
        }
    }
}
