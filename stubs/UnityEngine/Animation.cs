// Stand-in for UnityEngine.Animation (the legacy component), written for this project (Dinocide scripts on .NET);
// not Unity's code. Clips are engine data, so nothing is animated.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool Play()
        {
            return this.Play(string.Empty);
        }

        public bool Play(string animation)
        {
            return true;
        }

        public void Stop()
        {
        }

        public void Rewind()
        {
        }

        /// <summary>Applies the current time to the animated values (there are none here).</summary>
        public void Sample()
        {
        }
    }
}
