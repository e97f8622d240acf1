/*
 * Manages a ceiling of stalactites. Start fills every child point of StalaktiteArea with one.
 * DropStalaktites shakes the camera, damages a grounded player or mount, and releases each
 * stalactite to fall after its own random delay. Five seconds after a drop the spawn points are
 * filled again with a new list. PlayGroundShakeSound only plays the quake sound.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class StalaktiteSpawn : MonoBehaviour
    {
        public GameObject Stalaktite;
        public GameObject StalaktiteArea;

        /// <summary>
        /// This is replaced by a new list on every spawn, so DropStalaktites only acts on the
        /// latest batch.
        /// </summary>
        private List<GameObject> stalaktites;
        private Transform[] stalaktitesSpawnPoints;

        private readonly float cameraShakeDuration = 1;
        private readonly int groundImpactDamage = 30;
        public void PlayGroundShakeSound()
        {
            AudioSystem.PlaySound(SoundMonster.final_boss_quake);
        }

        public void DropStalaktites()
        {
            ScreenShake();
            GroundImpact();
            foreach (var stalaktiteObject in stalaktites)
            {
                var stalaktiteRigidbody2D = stalaktiteObject.GetComponent<Rigidbody2D>();
                var stalaktiteScript = stalaktiteObject.GetComponent<StalaktiteProjectile>();
                // DestroyStalaktite is called before the body is released; what it does is defined
                // on StalaktiteProjectile.
                stalaktiteScript.DestroyStalaktite();

                StartCoroutine(DropStalaktite(stalaktiteRigidbody2D));
            }
            StartCoroutine(SpawnDelay());
        }

        private IEnumerator DropStalaktite(Rigidbody2D objectRigidbody2D)
        {
            // The random 0.5-1.5 s delay staggers the fall; making the body non-kinematic hands it
            // over to physics and gravity.
            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
            objectRigidbody2D.isKinematic = false;
        }

        private void ScreenShake()
        {
            StartCoroutine(Shake());
        }

        /// <summary>
        /// This shakes the camera by rotating it, not moving it, and restores the saved rotation at
        /// the end. The damper stays 1 until 75% of the duration, then drops linearly to 0.
        /// Example: at 87.5%, 4*0.875-3 = 0.5, so damper = 0.5. The x and y tilts are random values
        /// within ±magnitude/2 * damper degrees, so at most ±1 degree here.
        /// </summary>
        private IEnumerator Shake()
        {
            var elapsed = 0.0f;
            var magnitude = 2f;
            var originalCamPos = UnityEngine.Camera.main.transform.rotation;

            while (elapsed < cameraShakeDuration)
            {
                elapsed += Time.deltaTime;

                var percentComplete = elapsed / cameraShakeDuration;
                var damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

                float x = Random.value - 0.5f;
                float y = Random.value - 0.5f;
                x *= magnitude * damper;
                y *= magnitude * damper;

                // Only x and y are shaken; z keeps the camera's original roll.
                UnityEngine.Camera.main.transform.rotation = Quaternion.Euler(new Vector3(x, y, originalCamPos.eulerAngles.z));
                yield return null;
            }

            UnityEngine.Camera.main.transform.rotation = originalCamPos;
        }

        private IEnumerator SpawnDelay()
        {
            yield return new WaitForSeconds(5);
            SpawnStalaktites();
        }

        private void SpawnStalaktites()
        {
            stalaktites = new List<GameObject>();
            // GetComponentsInChildren also returns the area's own transform, which the loop skips
            // so no stalactite spawns at the area origin.
            stalaktitesSpawnPoints = StalaktiteArea.GetComponentsInChildren<Transform>();

            foreach (var spawnPoint in stalaktitesSpawnPoints)
            {
                if (spawnPoint == StalaktiteArea.transform)
                {
                    continue;
                }

                var stalaktite =
                    Instantiate(Stalaktite, spawnPoint.transform.position,
                        Quaternion.identity) as GameObject;
                if (stalaktite != null)
                {
                    // Each stalactite is parented to its spawn point.
                    stalaktite.transform.parent = spawnPoint.transform;
                    stalaktites.Add(stalaktite);
                }
            }
        }

        private void GroundImpact()
        {
            // When a mount exists but is airborne, the check falls through to the player; only a
            // grounded target takes the 30 damage.
            if (GameSessionModel.MountModel && GameSessionModel.MountModel.IsGrounded)
                GameSessionModel.MountModel.TakeDamage(groundImpactDamage, gameObject);
            else if (GameSessionModel.PlayerModel.IsGrounded)
                GameSessionModel.PlayerModel.TakeDamage(groundImpactDamage, gameObject);
        }

        // Use this for initialization
        private void Start()
        {
            // Without either prefab reference nothing spawns, and a later DropStalaktites would
            // find no list.
            if (!Stalaktite || !StalaktiteArea) return;
            SpawnStalaktites();
        }
    }
}
