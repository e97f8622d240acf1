/*
 * Base for enemy weapons: when a collider tagged "Player" enters the trigger and its object
 * carries PlayerModel, the weapon's own Damage is applied to the player's data and the hit effects
 * play. It has no icon and no cached transform, and Start and Update are empty hooks for
 * subclasses.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    public abstract class BaseEnemyWeaponModel<TDataObject> : BaseWeaponModel
        where TDataObject : BaseWeapon, new()
    {
        /// <summary>
        /// Overwritten on every player hit, so these hold the player hit most recently.
        /// </summary>
        private GameObject playerGameObject;
        private PlayerModel playerModel;

        /// <summary>
        /// Created with each instance, so Damage is whatever TDataObject's constructor sets.
        /// </summary>
        public readonly TDataObject DataObject = new TDataObject();

        public override BaseWeapon AbstractWeaponDataObject { get { return DataObject; } }
        public override Sprite AbstractWeaponDataObjectIcon { get { return null; } }

        public override Transform CachedTransform { get { return null; } }

        public override GameObject GameObject { get { return gameObject; } }

        public override string PrefabName { get { return name; } }

        protected virtual void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Player")
            {
                playerGameObject = collider2D.gameObject;
                playerModel = playerGameObject.GetComponent<PlayerModel>();

                // A "Player"-tagged object without PlayerModel is ignored.
                if (!playerModel)
                {
                    return;
                }
				
                var player = playerModel.DataObject;
                var weapon = DataObject;
                player.TakeDamage(weapon.Damage);
                playerModel.EffectsByDamageTaken();
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }
    }
}
