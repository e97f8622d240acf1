/*
 * Runs the lava dragon boss. A looping coroutine picks fireball or tongue attacks, and after every
 * third attack it swims to the other side. Each step waits on WaitForState until the Animator
 * reaches the expected state and then returns to Idle. The public eye, head and fireball methods
 * are called from outside this file. OnDamaged, hooked to BossLevelManager.BossHit in Start, makes
 * the eye blink or go round on each hit.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.SceneManagers;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;
using Random = Assets.BelnoFen.GameEngine.Common.Utils.Random;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.E1BOSS_LavaDragon
{
    public class LavaDragonBehaviour : MonoBehaviour
    {
        private const string IdleStateName = "Idle";

        /// <summary>
        /// This is the horizontal distance used to place a fireball's target far beyond the player.
        /// </summary>
        private const float WorldSize = 50f;

        public Animator EyeAnimator;

        public Transform FireballSpawnLocation;

        public Animator HeadAnimator;

        public LavaDragonTongue LavaDragonTongue;

        public BossFireball PrefabFireball;

        private Animator animator;

        private bool isLocatedAtRight = true;

        /// <summary>
        /// Starts as Tongue so that the first attack is always a fireball.
        /// </summary>
        private AttackActionName lastAttackName = AttackActionName.Tongue;
        
        public void EyeBlink()
        {
            this.EyeLookForwardStop();
            this.EyeAnimator.SetTrigger("Blink");
        }

        public void EyeLookForwardStart()
        {
            this.EyeAnimator.SetBool("LookForward", true);
        }

        public void EyeLookForwardStop()
        {
            this.EyeAnimator.SetBool("LookForward", false);
        }

        public void EyeRound()
        {
            this.EyeLookForwardStop();
            this.EyeAnimator.SetTrigger("RoundEye");
        }

        public void FireFireball()
        {
            var startPosition = this.FireballSpawnLocation.position;
            // Only the x part of the aim is used: the target keeps the spawn's y. Example: a
            // direction of (0.6, -0.8) gives a target 30 units along x at the same height, so
            // fireballs fly level toward the player's side.
            var targetPositionOnPlayer = GameSessionModel.MountModel != null
                ? GameSessionModel.MountModel.transform.position
                : GameSessionModel.PlayerModel.transform.position;
            var direction = (targetPositionOnPlayer - startPosition).normalized;
            var targetPosition = startPosition;
            targetPosition.x += direction.x * WorldSize;

            var fireball = (BossFireball) Instantiate(this.PrefabFireball,
                startPosition,
                Quaternion.Euler(0, 0, 90));
            // This is set after Instantiate so the fireball's offset is measured from its spawn
            // position.
            fireball.TargetPosition = targetPosition;
            AudioSystem.PlaySound(SoundMonster.dino_boss_fireball);
        }

        public void HeadShake()
        {
            this.HeadAnimator.SetTrigger("HeadShake");
        }

        public void Smoke()
        {
            AudioSystem.PlaySound(SoundMonster.dino_boss_smoke);
            this.HeadAnimator.SetTrigger("HeadSmoke");
        }

        /// <summary>
        /// The short wait and the Idle wait let the Animator settle before the first attack. A
        /// tongue attack is always followed by a fireball attack; otherwise the project Random
        /// picks between the two. After three attacks it changes location and resets lastAttackName
        /// to None, so the next choice is open again.
        /// </summary>
        private IEnumerator AttackCoroutine()
        {
            yield return new WaitForSeconds(0.5f);

            yield return new WaitForState(this.animator, IdleStateName);
            yield return new WaitForSeconds(1f);

            var timesAttacked = 0;
            while (true)
            {
                if (this.lastAttackName == AttackActionName.Tongue
                    || (Random.Next(0, 2) == 0))
                {
                    yield return this.StartCoroutine(this.AttackFireFireballCoroutine());
                }
                else
                {
                    yield return this.StartCoroutine(this.AttackTongueCoroutine());
                }

                timesAttacked++;
                if (timesAttacked >= 3)
                {
                    timesAttacked = 0;
                    yield return this.StartCoroutine(this.ChangeLocationCoroutine());
                    this.lastAttackName = AttackActionName.None;
                }
            }
        }

        /// <summary>
        /// After a single fireball it fires three, and after three it fires one. After a tongue
        /// attack, a move, or at the start, it chooses at random. The trigger name doubles as the
        /// Animator state name it waits for, and the wait afterwards is 2 s for one fireball and 3
        /// s for three.
        /// </summary>
        private IEnumerator AttackFireFireballCoroutine()
        {
            bool isFireSingleFireball;
            if (this.lastAttackName == AttackActionName.FireballSingle)
            {
                isFireSingleFireball = false;
            }
            else if (this.lastAttackName == AttackActionName.FireballThree)
            {
                isFireSingleFireball = true;
            }
            else
            {
                isFireSingleFireball = Random.Next(0, 2) == 0;
            }

            var triggerName = isFireSingleFireball
                                  ? "FireFireball"
                                  : "FireThreeFireballs";
            var waitAfterDurationSeconds = isFireSingleFireball ? 2f : 3f;

            this.animator.SetTrigger(triggerName);
            yield return new WaitForState(this.animator, triggerName);

            yield return new WaitForState(this.animator, IdleStateName);
            yield return new WaitForSeconds(waitAfterDurationSeconds);

            this.lastAttackName = isFireSingleFireball
                                      ? AttackActionName.FireballSingle
                                      : AttackActionName.FireballThree;
        }

        private IEnumerator AttackTongueCoroutine()
        {
            // The tongue itself reads IsAttackMode when its retract ramp ends and then picks the
            // longer attack reach. Waiting twice TimeAttackDuration covers about one full extend
            // and retract at that length.
            this.LavaDragonTongue.IsAttackMode = true;
            AudioSystem.PlaySound(SoundMonster.dino_boss_tongue);
            yield return new WaitForSeconds(this.LavaDragonTongue.TimeAttackDuration*2);
            this.LavaDragonTongue.IsAttackMode = false;

            this.HeadShake();

            var waitAfterDurationSeconds = 2f;
            yield return new WaitForSeconds(waitAfterDurationSeconds);
            this.lastAttackName = AttackActionName.Tongue;
        }

        private IEnumerator ChangeLocationCoroutine()
        {
            // The flag is flipped before the move plays, so it records where the dragon will end
            // up.
            var triggerName = this.isLocatedAtRight ? "MoveLeft" : "MoveRight";
            this.isLocatedAtRight = !this.isLocatedAtRight;

            this.animator.SetTrigger(triggerName);
            AudioSystem.PlaySound(SoundMonster.dino_boss_swim);
            yield return new WaitForState(this.animator, triggerName);

            yield return new WaitForState(this.animator, IdleStateName);
        }

        private void OnDamaged(int damage)
        {
            // When the project Random returns 0 the eye blinks; any other value gives the round
            // eye.
            var i = Random.Next(0, 4);
            if (i == 0)
            {
                this.EyeBlink();
            }
            else
            {
                this.EyeRound();
            }
        }

        private void Start()
        {
            // This subscription is never removed in the code shown here.
            SceneSingleton<BossLevelManager>.Instance.BossHit += OnDamaged;
            this.animator = this.GetComponent<Animator>();
            this.StartCoroutine(AttackCoroutine());
        }
        
        private enum AttackActionName
        {
            None,
            FireballSingle,
            FireballThree,
            Tongue
        }
    }
}
