/*
 * Repeatedly launches copies of ProjectileObject from this spawner's position. After
 * StartDelayTime it spawns and throws the first copy, and each spawn starts a coroutine that waits
 * SpawnDelay and then spawns the next, so the chain keeps running.
 */
using System.Collections;
using Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class ProjectileSpawnController : MonoBehaviour
    {
        public float StartDelayTime = 1f;
        public float MovingSpeed = 1f;
        public float SpawnDelay = 1f;
        public GameObject ProjectileObject;
        private float speedMultiplier = 10;
        private Rigidbody2D projectileRigidbody2D;
        private GameObject projectilesClone;
        private EnvironmentProjectilesController projectilesController;

        private void Start()
        {
            // Moves the prefab's own position to the origin; clones are still placed at the
            // spawner's position.
            ProjectileObject.transform.position = Vector3.zero;
            StartCoroutine(StartDelay());
        }

        private void CreateProjectile()
        {
            projectilesClone = Instantiate(ProjectileObject, transform.position,
                Quaternion.AngleAxis(90, Vector3.forward));
            projectilesController = projectilesClone.GetComponent<EnvironmentProjectilesController>();
            // The next spawn is scheduled here, before this clone is thrown, so only one pending
            // spawn exists at a time.
            StartCoroutine(NextSpawnDelay());
        }

        private void ThrowProjectile()
        {
            // The upward impulse is MovingSpeed times speedMultiplier; for example, 1 × 10 gives
            // an impulse of 10.
            if (projectilesClone != null)
                projectilesClone.GetComponent<Rigidbody2D>()
                    .AddForce(Vector3.up * MovingSpeed * speedMultiplier, ForceMode2D.Impulse);
        }

        private IEnumerator StartDelay()
        {
            yield return new WaitForSeconds(StartDelayTime);
            CreateProjectile();
            ThrowProjectile();
        }

        private IEnumerator NextSpawnDelay()
        {
            yield return new WaitForSeconds(SpawnDelay);
            CreateProjectile();
            ThrowProjectile();
        }
    }
}
