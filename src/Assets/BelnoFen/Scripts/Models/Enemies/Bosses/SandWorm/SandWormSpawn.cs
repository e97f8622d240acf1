/*
 * Builds one side of the sand worm arena at scene start. Start clones the manager's Boss object
 * once per spawn point and turns each clone to face the side set in Direction. SpawnWorm places
 * each clone 1.5 units from its point, parents it there and records it. The clones are then merged
 * into the manager's shared BossObjects list, which SandWormBehavior later recolors.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums.Characters;
using Assets.BelnoFen.Scripts.SceneManagers;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.SandWorm
{
    public class SandWormSpawn : MonoBehaviour
    {
        public Direction Direction;
        public GameObject[] SpawnPoints;
        /// <summary>
        /// Taken from the manager in Start, so every clone copies the same boss object.
        /// </summary>
        private GameObject bossGameObject;

        private List<GameObject> bossObjects;

        /// <summary>
        /// Holds this side's clones. If this spawn registered first, the same list object becomes
        /// the manager's shared list and then also receives the clones of later sides.
        /// </summary>
        public List<GameObject> BossObjects
        {
            get { return bossObjects; }
        }

        private void SpawnWorm(GameObject spawnPoint, Quaternion rotation)
        {
            // The clone starts at the point itself and is moved below; for Top with a point at (4,
            // 0, 0), it ends at (2.5, 0, 0), turned 180 degrees.
            var spawned = Instantiate(bossGameObject, spawnPoint.transform.position, rotation);
            var position = new Vector3();
            switch (Direction)
            {
                case Direction.Top:
                    position = new Vector3(spawnPoint.transform.position.x - 1.5f,
                        spawnPoint.transform.position.y, spawnPoint.transform.position.z);
                    break;
                case Direction.Bottom:
                    position = new Vector3(spawnPoint.transform.position.x + 1.5f,
                        spawnPoint.transform.position.y, spawnPoint.transform.position.z);
                    break;
                case Direction.Right:
                    position = new Vector3(spawnPoint.transform.position.x,
                        spawnPoint.transform.position.y + 1.5f, spawnPoint.transform.position.z);
                    break;
                case Direction.Left:
                    position = new Vector3(spawnPoint.transform.position.x,
                        spawnPoint.transform.position.y - 1.5f, spawnPoint.transform.position.z);
                    break;
                default:
                    break;
            }
            spawned.transform.position = position;
            // Parenting keeps the world position just set, and localScale is reset afterwards so
            // the clone takes its scale from the spawn point.
            spawned.transform.parent = spawnPoint.transform;
            spawned.transform.localScale = Vector3.one;

            bossObjects.Add(spawned);
        }

        private void Start()
        {
            bossGameObject = SceneSingleton<BossLevelManager>.Instance.Boss.gameObject;
            bossObjects = new List<GameObject>();

            Quaternion rotation = Quaternion.identity;
            // Bottom keeps the unrotated pose, while Top turns 180 degrees, Right 90 and Left -90
            // about the z axis.
            switch (Direction)
            {
                case Direction.Top:
                    rotation = Quaternion.AngleAxis(180, Vector3.forward);
                    break;
                case Direction.Bottom:
                    rotation = Quaternion.identity;
                    break;
                case Direction.Right:
                    rotation = Quaternion.AngleAxis(90, Vector3.forward);
                    break;
                case Direction.Left:
                    rotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    break;
                default:
                    break;
            }

            for (int i = 0; i < SpawnPoints.Length; i++)
            {
                SpawnWorm(SpawnPoints[i], rotation);
            }
            // The first spawn to run hands its own list to the manager, and later ones append to
            // it.
            if (SceneSingleton<BossLevelManager>.Instance.BossObjects != null)
            {
                SceneSingleton<BossLevelManager>.Instance.BossObjects.AddRange(bossObjects);
            }
            else
            {
                SceneSingleton<BossLevelManager>.Instance.BossObjects = bossObjects;
            }
        }
    }
}
