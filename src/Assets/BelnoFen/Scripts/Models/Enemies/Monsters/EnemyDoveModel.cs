/*
 * Bomber that starts dropping bombs the first time anything on the raw layer mask 256 comes within
 * 20 units. It drops seven bombs a quarter second apart, each 1.5 units below its position at that
 * moment.
 */
using System.Collections;
using UnityEngine;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyDoveModel : EnemyModel
    {
        public GameObject DoveBomb;
        private bool dropped;
        private int bombsCount = 7;

        protected override void Update()
        {
            base.Update();
            if (dropped) return;
            var doveDetector = Physics2D.OverlapCircle(transform.position, 20, 256);
            if (doveDetector)
            {
                StartCoroutine(DropBomb());
                // Setting this stops the scan after the first detection, so the bombing runs only
                // once.
                dropped = true;
            }
        }

        private IEnumerator DropBomb()
        {
            for (int i = 0; i < bombsCount; i++)
            {
                yield return new WaitForSeconds(0.25f);
                Instantiate(DoveBomb, new Vector3(transform.position.x, transform.position.y - 1.5f),
                    Quaternion.identity);
            }
        }
    }
}
