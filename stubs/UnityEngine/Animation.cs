// Stand-in for UnityEngine.Animation (the legacy component), written for this project (Dinocide scripts on .NET);
// not Unity's code. Keeps which clip plays and its time; clips are engine data, so nothing is animated.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private float startedAt;

        private float sampledTime;

        public string playingClip { get; private set; }

        public bool isPlaying
        {
            get { return this.playingClip != null; }
        }

        /// <summary>Seconds into the playing clip.</summary>
        public float time
        {
            get { return this.isPlaying ? this.sampledTime + (Time.time - this.startedAt) : this.sampledTime; }
        }

        public bool Play()
        {
            return this.Play(string.Empty);
        }

        public bool Play(string animation)
        {
            this.playingClip = animation;
            this.startedAt = Time.time;
            this.sampledTime = 0f;
            return true;
        }

        /// <summary>Stops and rewinds, as the engine does.</summary>
        public void Stop()
        {
            this.sampledTime = 0f;
            this.playingClip = null;
        }

        public void Rewind()
        {
            this.sampledTime = 0f;
            this.startedAt = Time.time;
        }

        /// <summary>Applies the current time to the animated values (there are none here).</summary>
        public void Sample()
        {
        }
    }
}
