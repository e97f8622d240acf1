/*
 * Coroutines that ramp a source's AudioVolume linearly over FadeLengthSeconds of unscaled real
 * time, one step per frame.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio.Translations
{
    using System.Collections;

    using UnityEngine;

    /// <summary>Over real time: music fades while the game is paused too.</summary>
    public class FadeTranslation
    {
        public float FadeLengthSeconds = 1f;

        /// <summary>
        /// Goes from 0 up to VolumeFinal, read anew each frame, so a volume change during the fade
        /// is followed. The first step, at progress 0, sets the volume to 0.
        /// </summary>
        public IEnumerator TranslateIn(SoundSourceBase source)
        {
            var startTime = Time.realtimeSinceStartup;
            while (true)
            {
                var progress = this.GetProgress(startTime);
                source.AudioVolume = source.VolumeFinal * progress;
                if (progress >= 1f)
                {
                    yield break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Goes from the volume at the start down to 0. For example, starting at 0.8, half a second
        /// into a one-second fade gives 0.4.
        /// </summary>
        public IEnumerator TranslateOut(SoundSourceBase source)
        {
            var startTime = Time.realtimeSinceStartup;
            var startVolume = source.AudioVolume;
            while (true)
            {
                var progress = this.GetProgress(startTime);
                source.AudioVolume = startVolume * (1f - progress);
                if (progress >= 1f)
                {
                    yield break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// A length of zero or less gives 1, so the fade completes in its first step without
        /// dividing by zero. Otherwise it returns elapsed time over length, clamped to 0..1.
        /// </summary>
        private float GetProgress(float startTime)
        {
            if (this.FadeLengthSeconds <= 0f)
            {
                return 1f;
            }

            return Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / this.FadeLengthSeconds);
        }
    }
}
