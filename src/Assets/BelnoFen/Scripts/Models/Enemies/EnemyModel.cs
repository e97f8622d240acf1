/*
 * Base model for monsters, built on BaseCharacterModel with CharacterMonster data. Damage reaches
 * the data object through TakeHit or TakeDamage. Every Update calls Die, which removes the object
 * once the data is flagged dead, so Kill leads to destruction on the next frame. Subclasses call
 * DetectPlayer, which stores an overlap result in playerDetector, to drive their attacks.
 */
using UnityEngine;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.BaseModels;
namespace Assets.BelnoFen.Scripts.Models.Enemies
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class EnemyModel : BaseCharacterModel<CharacterMonster>
    {
        public Transform ColliderDetector;
        public int Damage;
        public LayerMask DetectLayerMask;
        public bool TurnFaceRight;

        protected Animator animator;

        protected Collider2D playerDetector;

        private EffectBlinkController effects;

        public void DetectPlayer(float radius)
        {
            // Null when no collider on DetectLayerMask overlaps the circle; subclasses test it
            // before reading its position.
            playerDetector = Physics2D.OverlapCircle(transform.position, radius, DetectLayerMask);
        }

        public override void Die()
        {
            // Runs from every Update, so the check repeats each frame until the flag is set, and
            // the destroy animation plays just before removal.
            if (DataObject.IsDead)
            {
                EffectDestroyThingController.Instance.ShowDestroyAnimation(gameObject);
                Destroy(gameObject);
            }
        }
        /// <summary>
        /// Only stops movement and starts the Explode animation; the object is not destroyed here.
        /// </summary>
        public virtual void Explode()
        {
            AudioSystem.PlaySound(SoundAction.a_generic_explosion_01);
            CanMove = false;
            animator.SetTrigger("Explode");
        }

        public void Kill()
        {
            DataObject.IsDead = true;
        }

        public void TakeDamage(int damage)
        {
            AudioSystem.PlaySound(SoundAction.a_generic_hit_01);
            DataObject.TakeDamage(damage);
        }

        public void TakeHit(GameObject weaponGameObject)
        {
            // Hits from objects without a BaseWeaponModel are ignored, and the blink is skipped
            // when no EffectBlinkController is attached.
            var weaponModel = weaponGameObject.GetComponent<Interfaces.BaseWeaponModel>();
            if (weaponModel != null)
            {
                TakeDamage(weaponModel.AbstractWeaponDataObject.Damage);
                if (effects)
                {
                    StartCoroutine(effects.CharacterBlink());
                }
            }
        }
        protected override void Start()
        {
            base.Start();
            DataObject.Damage = Damage;
            IsFacingRight = TurnFaceRight;
            // The blink controller and animator are looked up once here; subclasses that use
            // animator depend on calling base.Start.
            effects = gameObject.GetComponent<EffectBlinkController>();
            animator = GetComponent<Animator>();
        }

        protected override void Update()
        {
            base.Update();
            Die();
        }
    }
}
