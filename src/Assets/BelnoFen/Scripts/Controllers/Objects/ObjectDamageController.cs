/*
 * Deals Damage to the player on each physical collision with a Player-tagged object that has a
 * PlayerModel, then plays that player's damage-taken effects.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class ObjectDamageController : MonoBehaviour
    {
        public int Damage = 1;
        private PlayerModel character;

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                var player = collision2D.gameObject;
                character = player.GetComponent<PlayerModel>();
                // ReferenceEquals compares the raw reference and bypasses Unity's overloaded
                // equality operator.
                if (!ReferenceEquals(character, null))
                {
                    TakeDamage();
                }
            }
        }

        private void TakeDamage()
        {
            character.DataObject.TakeDamage(Damage);
            character.EffectsByDamageTaken();
        }
    }
}
