/*
 * Plays a looping flip-book on the attached SpriteRenderer: OnEnable resets the repeat counter and
 * starts a coroutine that shows each sprite for FrameDurationSeconds, with the renderer optionally
 * hidden before the first cycle and between cycles. With PlaybackTimes above 0, it hides the
 * renderer and stops after that many cycles.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Helpers
{
    [RequireComponent(typeof (SpriteRenderer))]
    public class SpriteFrameAnimation : MonoBehaviour
    {
        public float DelayAfterAllFramesSeconds;

        public float DelayInitialSeconds;

        public float FrameDurationSeconds = 0.25f;

        public float PlaybackTimes;

        public float PlayTimesRemains;

        public Sprite[] Sprites;

        private int currentFrame;
        private SpriteRenderer spriteRenderer;

        public IEnumerator AnimationCoroutine()
        {
            if (DelayInitialSeconds > 0)
            {
                spriteRenderer.enabled = false;
                yield return new WaitForSeconds(DelayInitialSeconds);
                spriteRenderer.enabled = true;
            }

            // The wait object is built once, so changes to FrameDurationSeconds after start do not
            // affect the running loop.
            var waitFrameDuration = new WaitForSeconds(FrameDurationSeconds);
            while (true)
            {
                // Sprites must hold at least one frame; with 3 sprites, frames 0 and 1 each wait
                // and continue, and frame 2 leads to the reset below.
                spriteRenderer.sprite = Sprites[currentFrame++];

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
                    spriteRenderer.enabled = false;
                    yield return new WaitForSeconds(DelayAfterAllFramesSeconds);
                    spriteRenderer.enabled = true;
                }

                if (PlaybackTimes > 0)
                {
                    PlayTimesRemains--;
                    // The counter drops by one per cycle, so a fractional PlaybackTimes rounds up:
                    // 1.5 gives 0.5 after one cycle and -0.5 after the second, stopping there.
                    if (PlayTimesRemains <= 0)
                    {
                        spriteRenderer.enabled = false;
                        yield break;
                    }
                }
            }
        }

        private void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        // ReSharper disable once UnusedMember.Local
        private void OnEnable()
        {
            PlayTimesRemains = PlaybackTimes > 0 ? PlaybackTimes : 0;
            StartCoroutine(AnimationCoroutine());
        }
    }
}
