/*
 * Burrowed enemy that waits until base detection within 25 units sets playerDetector. It then runs
 * Init once to trigger its appear animation and sound and to shrink its range to 10. After that,
 * Update sets the isAttack animator flag every frame to whether a player is still detected. The
 * public cloud, spawn and bite-sound methods are not called from this code.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemySandWormModel : EnemyModel
    {
        bool wormShows;
        public GameObject SandCloud;
        float detectRange = 25;

        protected override void Start()
        {
            base.Start();

            if (SandCloud)
            {
                HideSandCloud();
            }
        }

        protected override void Update()
        {
            base.Update();
            DetectPlayer(detectRange);

            if (playerDetector && !wormShows)
            {
                Init();
            }

            Attack(playerDetector && wormShows);
        }

        void Init()
        {
            wormShows = true;
            // wormShows is never cleared, so Init runs only once and the 10-unit range stays in
            // force from then on.
            detectRange = 10;
            animator.SetTrigger("playerDetected");
            AudioSystem.PlaySound(SoundMonster.sandworm_appear);
        }

        public void WormSpawned() => animator.SetBool("isSpawned", true);

        protected virtual void Attack(bool state) => animator.SetBool("isAttack", state);

        public void HideSandCloud() => SandCloud.SetActive(false);

        public void ShowSandCloud() => SandCloud.SetActive(true);

        public void PlayAttackSound() => AudioSystem.PlaySound(SoundMonster.sandworm_bite);
    }
}
