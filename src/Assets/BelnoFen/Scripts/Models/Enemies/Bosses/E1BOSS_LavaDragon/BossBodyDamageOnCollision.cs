/*
 * When a trigger collider tagged "Player" enters, it deals Damage (15 by default) to the
 * PlayerModel on that collider's attached Rigidbody2D.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.E1BOSS_LavaDragon
{
    public class BossBodyDamageOnCollision : MonoBehaviour
    {
        public int Damage = 15;
        
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag != "Player")
            {
                return;
            }
            var player = collider2D.attachedRigidbody.GetComponent<PlayerModel>();
            player.TakeDamage(Damage, gameObject);
        }
    }
}
