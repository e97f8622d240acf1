/*
 * Runs the raptor mount's claw lunge. Fire checks the session mount's attack permission and the
 * rider data's energy, spends the energy, plays the sound and animation, and throws the mount
 * forward. It then opens a timed attack window. During that window the trigger collider is on, the
 * mount is immortal and blinking is off; an enemy entering the trigger takes a hit and the mount
 * is pushed back the other way. Each velocity push is zeroed again 0.3 seconds later by
 * ResetVelocity. Start reads all mount components from Player, so Player must be assigned first;
 * MountRaptorModel does this in its Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;

using Assets.BelnoFen.Scripts.UI;
namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon {
    public class WeaponRaptorClaws : BaseWeaponModel
    {
        /// <summary>
        /// Weapon data returned by AbstractWeaponDataObject; its EnergyPerShot is the cost Fire
        /// deducts.
        /// </summary>
        public readonly BaseWeapon DataObject = new ObjectWeaponClaws();

        private Collider2D attackTriggerCollider2D;
        /// <summary>
        /// Seconds the attack window stays open: the trigger is enabled, the mount is immortal and
        /// further attacks are blocked.
        /// </summary>
        private float attackDelayTime = 0.5f;
        /// <summary>
        /// Either 1 for facing right or -1 for facing left; it multiplies the horizontal velocity
        /// of both pushes.
        /// </summary>
        private int direction;
        private EnemyModel enemy;
        /// <summary>
        /// Scales both push vectors: the lunge becomes (50*direction, 30) and the jump back becomes
        /// (-25*direction, 20).
        /// </summary>
        private float jumpAttackDistance = 10.0f;
        private MountModel mount;

        private EffectBlinkController mountBlinkController;

        private Rigidbody2D mountRigidbody2D;
        private GameObject player;
        private CharacterPlayer characterPlayer;
        public override BaseWeapon AbstractWeaponDataObject
        {
            get { return DataObject; }
        }

        public GameObject Player
        {
            get { return player; }
            set { player = value; }
        }

        public void Fire()
        {
            // Facing is refreshed here as well as in Update, so the lunge uses the current facing
            // even before this frame's Update.
            if (mount.IsFacingRight)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }

            // Reads the session's registered mount, not the local field; AttackDelay clears this
            // flag, so repeated calls during the window return here.
            if (!GameSessionModel.MountModel.CanAttack) return;

            // The cost may equal the energy; for example, 10 energy and a cost of 10 leaves 0 and
            // still fires.
            if (AbstractWeaponDataObject.EnergyPerShot > characterPlayer.Energy) return;

            characterPlayer.Energy -= AbstractWeaponDataObject.EnergyPerShot;

            AudioSystem.PlaySound(SoundWeapon.a_raptor_attack);
            mount.MountAnimator.SetTrigger("RaptorAttack");

            GameSessionModel.MountModel.CanMove = false;

            JumpAndHit();

            // StartCoroutine runs AttackDelay up to its first yield right away, so the trigger is
            // enabled in the same frame as the lunge.
            StartCoroutine(AttackDelay(attackDelayTime));
        }

        public void Start()
        {
            mount = player.GetComponent<MountModel>();
            characterPlayer = mount.DataObject;
            attackTriggerCollider2D = player.GetComponent<MountRaptorModel>().AttackTriggerCollider;
            mountRigidbody2D = player.GetComponent<Rigidbody2D>();
            mountBlinkController = player.GetComponent<EffectBlinkController>();
        }

        /// <summary>
        /// Everything before the yield locks the mount into the attack state; everything after
        /// restores it once time seconds have passed.
        /// </summary>
        private IEnumerator AttackDelay(float time)
        {
            GameSessionModel.MountModel.CanAttack = false;
            mount.CanMove = false;
            attackTriggerCollider2D.enabled = true;
            mountBlinkController.Enabled = false;
            mount.DataObject.Immortal = true;
            yield return new WaitForSeconds(time);
            mount.CanMove = true;
            GameSessionModel.MountModel.CanAttack = true;
            attackTriggerCollider2D.enabled = false;
            mount.DataObject.Immortal = false;
            mountBlinkController.Enabled = true;
        }

        /// <summary>
        /// Overwrites the rigidbody's velocity instead of adding to it, and flags the movement
        /// controller as attacking until ResetVelocity clears the flag.
        /// </summary>
        private void JumpAndHit()
        {
            mount.MovementController.IsAttacking = true;
            mountRigidbody2D.velocity = new Vector2(5f * direction, 3) * jumpAttackDistance;
            StartCoroutine(ResetVelocity(0.3f));
        }

        private void JumpBack()
        {
            // Pushes opposite to the facing, at half the lunge's horizontal speed and a lower
            // vertical speed.
            mountRigidbody2D.velocity = new Vector2(2.5f * -direction, 2) * jumpAttackDistance;
            StartCoroutine(ResetVelocity(0.3f));
        }

        /// <summary>
        /// Only fires while AttackDelay has the trigger collider enabled; the enemy receives this
        /// claws object as the source of the hit.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Enemy")
            {
                enemy = collider2D.gameObject.GetComponent<EnemyModel>();
                if (enemy != null)
                {
                    enemy.TakeHit(gameObject);

                    JumpBack();
                }
            }
        }

        /// <summary>
        /// After time seconds it clears the attacking flag and stops the mount completely,
        /// including any vertical speed.
        /// </summary>
        private IEnumerator ResetVelocity(float time)
        {
            yield return new WaitForSeconds(time);
            mount.MovementController.IsAttacking = false;
            mountRigidbody2D.velocity = Vector3.zero;
        }

        /// <summary>
        /// Keeps direction in step with the mount's facing every frame.
        /// </summary>
        private void Update()
        {
            if (mount.IsFacingRight)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }
        }
    }
}
