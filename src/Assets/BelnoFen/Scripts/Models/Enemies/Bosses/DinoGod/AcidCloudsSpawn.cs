/*
 * Spawns the boss's acid-cloud volley. SpawnClouds starts a coroutine that creates CloudsCount
 * clouds at a fixed point five units below the boss head, one every 0.3 seconds, and gives each
 * its own target. DisableAttack stops the volley early.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class AcidCloudsSpawn : MonoBehaviour
    {
        private int CloudsCount = 10;
        public GameObject AcidCloud;
        public GameObject BossHead;

        private Vector3 startPoint;
        private Coroutine spawnCoroutine;

        float startX = 5;
        float startY = 7;
        float endY = 15;

        void Start()
        {
            // The spawn point is fixed at Start, so later movement of the boss head does not shift
            // it.
            startPoint = BossHead.transform.position - Vector3.up*5;
        }

        public void SpawnClouds()
        {
            spawnCoroutine = StartCoroutine(SpawnCloudsDelay());
        }
        public void DisableAttack()
        {
            if (spawnCoroutine != null)
            {
                StopCoroutine(spawnCoroutine);
                spawnCoroutine = null;
            }
        }
        IEnumerator SpawnCloudsDelay()
        {
            for (int i = 0; i < CloudsCount; i++)
            {
                yield return new WaitForSeconds(.3f);
                var cloud = Instantiate(AcidCloud, startPoint, Quaternion.identity);
                AudioSystem.PlaySound(SoundMonster.final_boss_shoot);
                if (cloud != null)
                {
                    var acidCloud = cloud.GetComponent<AcidCloudBehaviour>();
                    // Targets spread to the right. The int Random.Range excludes its maximum, so
                    // cloud 0 gets x from 2 to 7 and cloud 9 gets x from 47 to 52; y is a float
                    // from 7 to 15.
                    acidCloud.TargetPosition = new Vector3(startX + i * startX + Random.Range(-3, 3), Random.Range(startY, endY));
                }
            }

            DisableAttack();
        }

        
    }
}
