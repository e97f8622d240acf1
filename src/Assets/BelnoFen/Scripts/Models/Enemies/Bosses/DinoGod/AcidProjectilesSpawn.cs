/*
 * Runs one acid volley: after a 2 second delay it fires 10 projectiles one by one, each aimed at
 * the mount if one exists and otherwise at the player. SpawnAcidProjectiles starts the volley
 * coroutine and keeps its handle. DisableAttack stops the volley early; the coroutine also calls
 * it itself once the last shot is out, which clears the handle.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class AcidProjectilesSpawn : MonoBehaviour
    {
        public GameObject AcidProjectileObject;
        public GameObject BossHead;
        /// <summary>
        /// Computed once in Start, 5 units below the boss head; it is not updated if the head moves
        /// later.
        /// </summary>
        private Vector3 startPoint;
        private readonly int maxProjectilesCount = 10;
        private Coroutine projectilesCoroutine;

        // Use this for initialization
        private void Start()
        {
            startPoint = BossHead.transform.position - Vector3.up*5;
        }

        public void SpawnAcidProjectiles()
        {
            projectilesCoroutine = StartCoroutine(CreateProjectile());
        }

        public void DisableAttack()
        {
            if (projectilesCoroutine != null)
            {
                StopCoroutine(projectilesCoroutine);
                projectilesCoroutine = null;
            }
        }

        private IEnumerator CreateProjectile()
        {
            // This delay comes before the first shot; a DisableAttack during it cancels the whole
            // volley.
            yield return new WaitForSeconds(2f);
            for (var i = 0; i < maxProjectilesCount; i++)
            {
                // The target is read again for every shot, so later projectiles follow a moving
                // player or mount.
                var targetPosition = GameSessionModel.MountModel
                    ? GameSessionModel.MountModel.transform.position
                    : GameSessionModel.PlayerModel.transform.position;
                var projectile =
                    Instantiate(AcidProjectileObject, startPoint, Quaternion.Euler(0, 0, 90));
                if (projectile)
                {
                    var projectileObject = projectile.GetComponent<AcidProjectileBehaviour>();
                    // The launch points are spread to the right by 2 units per shot, from x-5 for
                    // i=0 to x+13 for i=9.
                    projectileObject.StartPosition = startPoint + new Vector3(-5 + i*2, 0);
                    // The integer Random.Range gives -5..4, plus i, so later shots land further
                    // right (i=9 gives an extra 4..13).
                    projectileObject.TargetPosition = targetPosition + new Vector3(Random.Range(-5, 5) + i, 0);
                    AudioSystem.PlaySound(SoundMonster.final_boss_shoot);
                    // The 0.3 s gap only runs when the instantiate succeeded, so a failed spawn
                    // moves straight on to the next shot.
                    yield return new WaitForSeconds(0.3f);
                }
            }
            DisableAttack();
        }
    }
}
