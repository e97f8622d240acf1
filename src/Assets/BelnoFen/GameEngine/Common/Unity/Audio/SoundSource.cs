/*
 * Plays sound effects on its own low-priority audio source. The clip plays once, looped, or
 * repeated a set number of times through a coroutine. Volume comes from the global sound settings,
 * or from their ignore-mute variant. Update compares isPlaying between frames and latches
 * IsStopPlaying when playback has just ended. PlaySoundInternal clears that latch for each new
 * sound.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using System.Collections;

    using Assets.BelnoFen.GameEngine.Common.Unity.Threading;

    using UnityEngine;

    public class SoundSource : SoundSourceBase
    {
        private Coroutine playSoundNTimesCoroutine;

        /// <summary>
        /// Latched true on a playing-to-stopped transition and cleared only by PlaySoundInternal. A
        /// pause also sets it, since AudioSource.isPlaying is false while paused.
        /// </summary>
        private bool isStopPlaying;

        /// <summary>
        /// The previous frame's isPlaying value, used for edge detection.
        /// </summary>
        private bool isWasPlaying;

        public bool IsPlaying
        {
            get
            {
                return this.cachedAudio.isPlaying;
            }
        }

        public float Pitch
        {
            get
            {
                return this.cachedAudio.pitch;
            }

            set
            {
                this.cachedAudio.pitch = value;
            }
        }

        public bool IsStopPlaying
        {
            get
            {
                return this.isStopPlaying;
            }
        }

        void Update()
        {
            var isPlaying = this.IsPlaying;
            if (this.isWasPlaying && !isPlaying)
            {
                this.isStopPlaying = true;
            }

            this.isWasPlaying = isPlaying;
        }

        public void PlaySound(AudioClipVorbisWrapper clip, bool isThreeD, float volume = 0.5f)
        {
            this.PlaySoundInternal(clip, false, isThreeD, 1, volume);
        }

        public void PlaySoundLooped(AudioClipVorbisWrapper clip, bool isThreeD, int count = 1, float volume = 0.5f)
        {
            this.PlaySoundInternal(clip, true, isThreeD, 1, volume);
        }

        protected override void Awake()
        {
            base.Awake();

            // 255 is almost the lowest priority, so effects give up voices before music does.
            this.cachedAudio.priority = 255;
        }

        protected override void OnBeforePause()
        {
        }

        protected override void OnStopPlaying()
        {
        }

        protected override float RefreshFinalVolume()
        {
            var audioSystem = AudioSystem.Instance;

            // For example, an own volume of 0.5 and a global sound volume of 0.8 give 0.4.
            var volume = this.VolumeSelf * (this.IgnoreMute ? audioSystem.VolumeSoundIgnoreMute : audioSystem.VolumeSound);

            this.cachedAudio.volume = volume;
            return volume;
        }

        protected override void ResumeSound()
        {
            this.cachedAudio.Play();
        }

        private void PlaySoundInternal(AudioClipVorbisWrapper clip, bool isLooped, bool isThreeD, int count = 1, float volume = 0.5f)
        {
            volume = AudioSystem.ClampVolume(volume);

            this.cachedAudio.Stop();
            this.IsThreeD = isThreeD;

            // Resetting both flags keeps the Stop just above from being latched as the end of the
            // new sound.
            this.isWasPlaying = this.isStopPlaying = false;
            // Any running repeat sequence is cancelled so that it cannot restart an old clip.
            if (this.playSoundNTimesCoroutine != null)
            {
                this.StopAllCoroutines();
                this.playSoundNTimesCoroutine = null;
            }

            if (isLooped)
            {
                this.cachedAudio.loop = true;
                this.PlaySoundSimple(clip, volume);
                return;
            }

            this.cachedAudio.loop = false;

            if (count <= 1)
            {
                this.PlaySoundSimple(clip, volume);
            }
            else
            {
                this.playSoundNTimesCoroutine = this.StartCoroutine(this.PlaySoundNTimesCoroutine(clip, volume, count));
            }
        }

        /// <summary>
        /// Each repeat waits the clip length in real seconds. The do-while plays at least once, so
        /// count 3 plays three times: 3→2, 2→1, 1→0, then exit.
        /// </summary>
        private IEnumerator PlaySoundNTimesCoroutine(AudioClipVorbisWrapper clip, float validVolume, int count)
        {
            this.cachedAudio.Stop();

            this.VolumeSelf = validVolume;

            this.currentClip = clip;
            this.cachedAudio.clip = clip.AudioClip;

            do
            {
                this.cachedAudio.Play();

                yield return Wait.ForRealSeconds(this, clip.AudioClip.length);
            }
            while (--count > 0);
        }

        private void PlaySoundSimple(AudioClipVorbisWrapper clip, float validVolume)
        {
            this.cachedAudio.Stop();

            this.VolumeSelf = validVolume;

            this.currentClip = clip;
            this.cachedAudio.clip = clip.AudioClip;

            this.cachedAudio.Play();
        }
    }
}
