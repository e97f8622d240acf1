/*
 * Drives the boss fight: every 5 seconds it picks one of four attacks, never the same one twice in
 * a row, and switches to it. Before each new attack it stops every ongoing one: it closes the
 * mouth and disables both spawners. Acid attacks open the mouth and hand off to the child
 * AcidCloudsSpawn and AcidProjectilesSpawn components. Hand and fist attacks only fire triggers on
 * the body Animator. Start also registers the RedPipka object as the scene's only boss object with
 * BossLevelManager.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.SceneManagers;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class DinoGodBehavior : MonoBehaviour
    {
        public GameObject LeftFist, LeftHand, RedPipka, RightFist, RightHand;
        private AcidCloudsSpawn acidCloudsSpawn;
        private AcidProjectilesSpawn acidProjectilesSpawn;
        private Animator bodyAnimator, redPipkaAnimator;
        private GameObject dinoGodBody;
        /// <summary>
        /// Starts at 0, so the first chosen attack is never the acid cloud attack.
        /// </summary>
        private int lastAttackType;
        private RedPipka redPipka;

        // Use this for initialization
        private void Start()
        {
            acidCloudsSpawn = GetComponentInChildren<AcidCloudsSpawn>();
            acidProjectilesSpawn = GetComponentInChildren<AcidProjectilesSpawn>();
            dinoGodBody = transform.FindChild("Body").gameObject;
            bodyAnimator = dinoGodBody.GetComponent<Animator>();
            redPipkaAnimator = RedPipka.GetComponent<Animator>();
            StartCoroutine(AttackDelay());
            redPipka = RedPipka.GetComponent<RedPipka>();
            // This replaces BossLevelManager's boss object list with a list holding only RedPipka.
            SceneSingleton<BossLevelManager>.Instance.BossObjects = new System.Collections.Generic.List<GameObject>
            {
                RedPipka
            };
        }

        private IEnumerator AttackDelay()
        {
            // This loop never ends; the fight runs until the object is disabled or destroyed.
            while (true)
            {
                yield return new WaitForSeconds(5);
                AttackTypeSelection();
            }
        }

        /// <summary>
        /// The integer Random.Range(0, 4) gives 0..3. When a roll repeats the last attack the
        /// method simply rerolls by recursion, which ends with probability 1 since three of the
        /// four values are accepted.
        /// </summary>
        private int SelectAttackType()
        {
            var attackType = Random.Range(0, 4);
            if (attackType == lastAttackType)
                return SelectAttackType();
            return attackType;
        }

        private void StopAllAttacks()
        {
            bodyAnimator.SetBool("OpenMouth", false);
            acidCloudsSpawn.DisableAttack();
            acidProjectilesSpawn.DisableAttack();
        }

        private void AttackTypeSelection()
        {
            var attackType = SelectAttackType();

            // Stopping comes before the switch so that an acid attack from the previous round
            // cannot overlap the new one.
            StopAllAttacks();
            switch (attackType)
            {
                case 0:
                    if (Random.Range(0, 0) == 0)
                        AudioSystem.PlaySound(SoundMonster.final_boss_roar);
                    bodyAnimator.SetBool("OpenMouth", true);
                    AcidCloudAttack();
                    break;
                case 1:
                    if (Random.Range(0, 0) == 0)
                        AudioSystem.PlaySound(SoundMonster.final_boss_roar);
                    bodyAnimator.SetBool("OpenMouth", true);
                    AcidProjectileAttack();
                    break;
                case 2:
                    // Rolls 6..9 give the left hand (4 in 10) and rolls 0..5 give the right hand
                    // (6 in 10).
                    var hand = Random.Range(0, 10) > 5 ? Hands.LeftHand : Hands.RightHand;
                    HandAttack(hand);
                    break;
                case 3:
                    FistsAttack();
                    break;
            }
            // This is recorded after the switch so the next SelectAttackType excludes this attack.
            lastAttackType = attackType;
        }

        private void AcidCloudAttack()
        {
            acidCloudsSpawn.SpawnClouds();
        }

        private void AcidProjectileAttack()
        {
            acidProjectilesSpawn.SpawnAcidProjectiles();
        }

        private void FistsAttack()
        {
            bodyAnimator.SetTrigger("FistsAttack");
        }

        private void HandAttack(Hands hand)
        {
            AudioSystem.PlaySound(SoundMonster.final_boss_hands);
            switch (hand)
            {
                case Hands.RightHand:
                    bodyAnimator.SetTrigger("RightHand");
                    break;
                case Hands.LeftHand:
                    bodyAnimator.SetTrigger("LeftHand");
                    break;
            }
        }

        private enum Hands
        {
            RightHand = 0,
            LeftHand = 1
        }
    }
}
