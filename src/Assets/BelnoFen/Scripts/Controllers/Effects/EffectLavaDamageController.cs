/*
 * Deals 1000 damage to whatever enters the trigger and has the matching model. Player-tagged
 * objects with a PlayerModel are hit unless their data name is Tyrano, and Enemy-tagged objects
 * with an EnemyModel are always hit.
 */
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectLavaDamageController : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.gameObject.tag == "Player")
            {
                var playerModel = collider2D.GetComponent<PlayerModel>();
                if (playerModel != null && playerModel.DataObject.Name != "Tyrano")
                {
                    // Immortal is forced off before the damage call, whatever it was set to
                    // before.
                    playerModel.DataObject.Immortal = false;
                    playerModel.DataObject.TakeDamage(1000);
                }
            }

            if (collider2D.gameObject.tag == "Enemy")
            {
                var enemyModel = collider2D.GetComponent<EnemyModel>();
                if (enemyModel != null)
                {
                    enemyModel.DataObject.TakeDamage(1000);
                }
            }
        }
    }
}
