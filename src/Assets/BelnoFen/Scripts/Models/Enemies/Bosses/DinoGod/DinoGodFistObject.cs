/*
 * Damages the player whenever a Player-tagged collider enters this object's 2D trigger, using a
 * float amount set in the Inspector and passing this object as the source.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class DinoGodFistObject : MonoBehaviour
    {
        public float Damage;

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Player")
            {
                var player = collider2D.gameObject.GetComponent<PlayerModel>();
                // The cast truncates toward zero, so a Damage of 12.9 deals 12.
                player.TakeDamage((int) Damage, gameObject);
            }
        }
    }
}
