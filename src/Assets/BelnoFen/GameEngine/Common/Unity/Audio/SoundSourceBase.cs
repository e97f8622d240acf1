namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using UnityEngine;

    /// <summary>
    /// A component playing clips through its AudioSource: its own volume (VolumeSelf) times the audio system's
    /// volumes gives the final volume; it can be paused, resumed and stopped. The audio system refreshes every
    /// source's volume when the volumes or mutes change.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public abstract class SoundSourceBase : MonoBehaviour
    {
        protected AudioSource cachedAudio;

        protected AudioClipVorbisWrapper currentClip;

        private float volumeSelf = 1f;

        private bool isThreeD;

        /// <summary>
        /// The volume the AudioSource plays at now (a fade changes it between silence and VolumeFinal).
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

        /// <summary>
        /// Plays at the sound volume ignoring the mute (the audio system's VolumeSoundIgnoreMute).
        /// </summary>
        public bool IgnoreMute { get; set; }

        public bool IsPaused { get; protected set; }

        /// <summary>
        /// A 3D sound is heard from where its object is; a 2D one is the same everywhere.
        /// </summary>
        public bool IsThreeD
        {
            get
            {
                return this.isThreeD;
            }

            set
            {
                this.isThreeD = value;
                this.cachedAudio.spatialBlend = value ? 1f : 0f;
            }
        }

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

        protected virtual void Awake()
        {
            this.cachedAudio = this.GetComponent<AudioSource>();

            AudioSystem.Instance.Register(this);
            this.RefreshVolume();
        }

        protected abstract void OnBeforePause();

        protected abstract void OnStopPlaying();

        /// <summary>
        /// Sets the AudioSource's volume from VolumeSelf and the audio system's volumes; returns it.
        /// </summary>
        protected abstract float RefreshFinalVolume();

        protected abstract void ResumeSound();
    }
}
