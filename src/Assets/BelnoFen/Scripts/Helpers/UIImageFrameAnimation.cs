/*
 * Plays sprites frame by frame on a UI Image: OnEnable resets the repeat counter and starts the
 * coroutine, which shows each sprite for FrameDurationSeconds and can hide the image before the
 * first cycle and between cycles.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.Helpers
{
    [RequireComponent(typeof (Image))]
    public class UIImageFrameAnimation : MonoBehaviour
    {
        public float DelayAfterAllFramesSeconds;

        public float DelayInitialSeconds;

        public float FrameDurationSeconds = 0.25f;

        public float PlaybackTimes;

        public float PlayTimesRemains;

        public Sprite[] Sprites;

        private int currentFrame;
        private Image image;

        public IEnumerator AnimationCoroutine()
        {
            if (DelayInitialSeconds > 0)
            {
                image.enabled = false;
                yield return new WaitForSeconds(DelayInitialSeconds);
                image.enabled = true;
            }

            // Created once and reused, so a later change to FrameDurationSeconds needs a restart
            // to take effect.
            var waitFrameDuration = new WaitForSeconds(FrameDurationSeconds);
            while (true)
            {
                // Sprites must not be empty; after the last sprite, currentFrame reaches
                // Sprites.Length and the cycle ends, e.g. on the fourth of 4 sprites.
                image.sprite = Sprites[currentFrame++];

                if (currentFrame < Sprites.Length)
                {
                    yield return waitFrameDuration;

                    continue;
                }
                
                // all frames completed - reset
                currentFrame = 0;
                yield return waitFrameDuration;

                if (DelayAfterAllFramesSeconds > 0)
                {
                    image.enabled = false;
                    yield return new WaitForSeconds(DelayAfterAllFramesSeconds);
                    image.enabled = true;
                }

                // A PlaybackTimes of 0 or less loops until the coroutine is stopped; 2 stops after
                // the second cycle, leaving the image disabled.
                if (PlaybackTimes > 0)
                {
                    PlayTimesRemains--;
                    if (PlayTimesRemains <= 0)
                    {
                        image.enabled = false;
                        yield break;
                    }
                }
            }
        }

        private void Awake()
        {
            image = GetComponent<Image>();
        }

        // ReSharper disable once UnusedMember.Local
        private void OnEnable()
        {
            PlayTimesRemains = PlaybackTimes > 0 ? PlaybackTimes : 0;
            StartCoroutine(AnimationCoroutine());
        }
    }
}
