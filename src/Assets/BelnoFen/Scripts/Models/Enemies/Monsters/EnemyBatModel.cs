/*
 * Explodes on its first trigger contact with an object tagged Player, and playerCollided stops it
 * from exploding again.
 */
using UnityEngine;
using Assets.BelnoFen.Scripts.Models.Enemies;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyBatModel : EnemyModel
    {
        private bool playerCollided;

        protected void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.gameObject.tag != "Player") return;
            if (!playerCollided)
            {
                Explode();
                playerCollided = true;
            }
        }
    }
}
