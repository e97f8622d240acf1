/*
 * Base for hazardous objects: on physical contact with an object carrying PlayerModel, it applies
 * Damage to the player's data, locks the player's movement and plays the hit effects.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    public abstract class BaseDynamicObjectModel<TDataObject> : MonoBehaviour, IDynamicObjectModel
        where TDataObject : BaseObject, new()
    {
        public readonly TDataObject DataObject = new TDataObject();

        public float Damage;

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            var player = collision2D.gameObject.GetComponent<PlayerModel>();
            // Contact with anything else, or a Damage of zero or less, changes nothing.
            if (player == null || Damage <= 0) return;

            player.CanMove = false;
            player.DataObject.TakeDamage(Damage);
            
            player.EffectsByDamageTaken();
        }
    }
}
