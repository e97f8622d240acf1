/*
 * Damages the player whenever a Player-tagged collider enters this object's 2D trigger, with a
 * fixed amount and this object as the source.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class DinoGodHandObject : MonoBehaviour
    {
        /// <summary>
        /// Private and unserialized, so the Inspector cannot change it and every hit deals 35.
        /// </summary>
        private int damage = 35;
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Player")
            {
                var player = collider2D.gameObject.GetComponent<PlayerModel>();
                player.TakeDamage(damage, gameObject);
            }
        }
    }
}
