/*
 * An abstract component over a required AudioSource that registers itself with AudioSystem in
 * Awake, so global volume and mute changes reach it through RefreshVolume. It keeps the pause
 * state and its own volume factor. Subclasses compute the final volume and supply the pause, stop
 * and resume hooks.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using UnityEngine;

    [RequireComponent(typeof(AudioSource))]
    public abstract class SoundSourceBase : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. Members that use it before Awake has run fail on null.
        /// </summary>
        protected AudioSource cachedAudio;

        protected AudioClipVorbisWrapper currentClip;

        /// <summary>
        /// Per-source factor, always kept in 0..1 through ClampVolume.
        /// </summary>
        private float volumeSelf = 1f;

        private bool isThreeD;

        /// <summary>
        /// Reads and writes the AudioSource volume directly, apart from VolumeFinal.
        /// FadeTranslation ramps this value.
        /// </summary>
        public float AudioVolume
        {
            get
            {
                return this.cachedAudio.volume;
            }

            set
            {
                this.cachedAudio.volume = value;
            }
        }

        public bool IgnoreMute { get; set; }

        public bool IsPaused { get; protected set; }

        public bool IsThreeD
        {
            get
            {
                return this.isThreeD;
            }

            set
            {
                this.isThreeD = value;
                // A spatial blend of 1 is fully positional and 0 is flat 2D.
                this.cachedAudio.spatialBlend = value ? 1f : 0f;
            }
        }

        /// <summary>
        /// The subclass's RefreshFinalVolume result, cached by RefreshVolume. Nothing in this class
        /// copies it into the AudioSource.
        /// </summary>
        public float VolumeFinal { get; private set; }

        public float VolumeSelf
        {
            get
            {
                return this.volumeSelf;
            }

            set
            {
                this.volumeSelf = AudioSystem.ClampVolume(value);
                this.RefreshVolume();
            }
        }

        /// <summary>
        /// Does nothing unless the AudioSource is actually playing, so a stopped source never
        /// becomes paused. OnBeforePause runs while the audio is still playing.
        /// </summary>
        public virtual void Pause()
        {
            if (!this.cachedAudio.isPlaying)
            {
                return;
            }

            this.IsPaused = true;
            this.OnBeforePause();
            this.cachedAudio.Pause();
        }

        public void RefreshVolume()
        {
            this.VolumeFinal = this.RefreshFinalVolume();
        }

        /// <summary>
        /// Acts only after Pause set IsPaused. The subclass's ResumeSound does the actual restart.
        /// </summary>
        public void Resume()
        {
            if (!this.IsPaused)
            {
                return;
            }

            this.IsPaused = false;
            this.ResumeSound();
        }

        public virtual void StopPlaying()
        {
            this.IsPaused = false;
            this.OnStopPlaying();
            this.cachedAudio.Stop();
        }

        /// <summary>
        /// The AudioSource is cached before registering and refreshing, because both paths can
        /// reach volume code. Registering also creates the AudioSystem if none exists yet.
        /// </summary>
        protected virtual void Awake()
        {
            this.cachedAudio = this.GetComponent<AudioSource>();

            AudioSystem.Instance.Register(this);
            this.RefreshVolume();
        }

        protected abstract void OnBeforePause();

        protected abstract void OnStopPlaying();

        protected abstract float RefreshFinalVolume();

        protected abstract void ResumeSound();
    }
}
