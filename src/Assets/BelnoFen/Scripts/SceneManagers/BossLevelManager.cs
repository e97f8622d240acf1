/*
 * Tracks a boss's health for the scene. Start copies the assigned boss's HealthMax into the
 * current and maximum values and turns off starvation for the player and for any registered mount.
 * Damage arrives through OnBossHit, which raises the BossHit event; Awake subscribes ReduceBossHp
 * to that event and OnDestroy unsubscribes it. ReduceBossHp plays a hit sound, subtracts the
 * damage, blinks every object in BossObjects and clamps health at zero. The first time health
 * reaches zero, it kills the boss and finishes the level.
 */
using System;
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Enemies.Bosses;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.SceneManagers
{
    public class BossLevelManager : SceneSingleton<BossLevelManager> {
        public BossModel Boss;
        private float bossHp;
        /// <summary>
        /// Must be assigned before the first hit, because ReduceBossHp iterates it and KillBoss
        /// checks its count.
        /// </summary>
        private List<GameObject> bossObjects;
        private bool isDead;

        private float maxBossHp;
        /// <summary>
        /// Carries the damage of each hit; ReduceBossHp is subscribed for the lifetime of this
        /// object.
        /// </summary>
        public event Action<int> BossHit;

        public float BossHp
        {
            get { return bossHp; }
        }

        public List<GameObject> BossObjects
        {
            get { return bossObjects; }
            set { bossObjects = value; }
        }

        public float MaxBossHp
        {
            get { return maxBossHp; }
        }

        public void OnBossHit(int damage)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            var bossHitDelegate = BossHit;
            if (bossHitDelegate != null)
            {
                bossHitDelegate(damage);
            }
        }
        protected override void OnDestroy()
        {
            BossHit -= ReduceBossHp;

            base.OnDestroy();
        }
        private void Awake()
        {
            BossHit += ReduceBossHp;
        }

        private void KillBoss()
        {
            // With an empty list it returns without killing; isDead is already true by then, so
            // later hits will not try again.
            if (bossObjects.Count == 0)
            {
                return;
            }

            // The boss to kill is found by searching the scene, not taken from the Boss field.
            var boss = FindObjectOfType<BossModel>();
			boss.DataObject.IsDead = true;
            boss.Die();

            GameSessionModel.FinishLevel();
        }

        private void ReduceBossHp(int damage)
        {
            AudioSystem.PlaySound(SoundAction.a_generic_hit_01);
            bossHp -= damage;

            foreach (var currentBossObject in bossObjects)
            {
                var blinkController = currentBossObject.GetComponentInChildren<EffectBlinkController>();
                blinkController.Blink();
            }

            // Clamped at zero; for example, 5 health hit for 8 goes to -3 and then to 0.
            if (bossHp < 0)
            {
                bossHp = 0;
            }

            // isDead latches, so hits after the boss dies cannot trigger a second kill or level
            // finish.
            if (bossHp <= 0 && !isDead)
            {
                isDead = true;
                KillBoss();
            }
        }

        private void Start()
        {
            // Without an assigned boss, both health values stay 0 and starvation is left on.
            if (!Boss)
            {
                return;
            }

            maxBossHp = Boss.DataObject.HealthMax;
            bossHp = maxBossHp;
            GameSessionModel.PlayerModel.IsStarving = false;
            if (GameSessionModel.MountModel)
            {
                GameSessionModel.MountModel.IsStarving = false;
            }
        }
    }
}
