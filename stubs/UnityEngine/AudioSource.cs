// Stand-in for UnityEngine.AudioSource, written for this project (Dinocide scripts on .NET); not Unity's code.
// Plays its clip by time (the real time the frame loop advances): playing until the clip's length has passed
// (or forever when looped), paused, stopped (also when disabled, deactivated or destroyed); holds volume, pitch,
// priority. Nothing goes to a sound card.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private enum PlayState
        {
            Stopped,
            Playing,
            Paused
        }

        private AudioClip clipValue;

        private PlayState state;

        // the position (seconds in the clip) at startRealtime while playing; the held position otherwise
        private float position;

        private float startRealtime;

        private float pitchValue = 1f;

        private float volumeValue = 1f;

        private int priorityValue = 128;

        public AudioClip clip
        {
            get { return this.clipValue; }
            set
            {
                if (ReferenceEquals(this.clipValue, value))
                {
                    return;
                }

                // a new clip stops what played and starts from its beginning
                this.state = PlayState.Stopped;
                this.position = 0f;
                this.clipValue = value;
            }
        }

        public bool isPlaying
        {
            get
            {
                this.Refresh();
                return this.state == PlayState.Playing;
            }
        }

        public bool loop { get; set; }

        public float pitch
        {
            get { return this.pitchValue; }
            set
            {
                var currentTime = this.time;
                this.pitchValue = Mathf.Clamp(value, -3f, 3f);
                this.SetPosition(currentTime);
            }
        }

        public int priority
        {
            get { return this.priorityValue; }
            set { this.priorityValue = value < 0 ? 0 : (value > 256 ? 256 : value); }
        }

        public float spatialBlend { get; set; }

        public float time
        {
            get
            {
                this.Refresh();
                return this.state == PlayState.Playing ? this.PlayingPosition() : this.position;
            }

            set
            {
                var length = this.clipValue != null ? this.clipValue.length : 0f;
                this.SetPosition(Mathf.Clamp(value, 0f, length));
            }
        }

        public float volume
        {
            get { return this.volumeValue; }
            set { this.volumeValue = Mathf.Clamp01(value); }
        }

        public void Pause()
        {
            this.Refresh();
            if (this.state != PlayState.Playing)
            {
                return;
            }

            this.position = this.PlayingPosition();
            this.state = PlayState.Paused;
        }

        // starts the clip from the held position (0 after a stop or the clip's end); a paused clip goes on
        public void Play()
        {
            this.Refresh();
            if (this.clipValue == null || this.clipValue.length <= 0f)
            {
                return;
            }

            if (!this.isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }

            if (this.state == PlayState.Playing)
            {
                this.position = 0f;
            }

            if (this.position >= this.clipValue.length)
            {
                this.position = 0f;
            }

            this.state = PlayState.Playing;
            this.startRealtime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            this.state = PlayState.Stopped;
            this.position = 0f;
        }

        // a source that is disabled, on an inactive object or destroyed stops playing
        internal override void RefreshLifecycle()
        {
            if (!this.isActiveAndEnabled)
            {
                this.Stop();
            }
        }

        internal override void OnDestroyed()
        {
            this.Stop();
        }

        private float PlayingPosition()
        {
            var played = this.position + (Time.realtimeSinceStartup - this.startRealtime) * this.pitchValue;
            var length = this.clipValue.length;
            if (this.loop && length > 0f)
            {
                played %= length;
                if (played < 0f)
                {
                    played += length;
                }
            }

            return played;
        }

        // a clip that is not looped stops once its length has passed
        private void Refresh()
        {
            if (this.state != PlayState.Playing)
            {
                return;
            }

            if (this.clipValue == null)
            {
                this.Stop();
                return;
            }

            if (this.loop)
            {
                return;
            }

            var played = this.PlayingPosition();
            if (played >= this.clipValue.length || played < 0f)
            {
                this.Stop();
            }
        }

        private void SetPosition(float seconds)
        {
            this.Refresh();
            this.position = seconds;
            if (this.state == PlayState.Playing)
            {
                this.startRealtime = Time.realtimeSinceStartup;
            }
        }
    }
}
