// Stand-in for UnityEngine.AudioListener, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds the global volume all sounds are heard at; nothing is sent to a sound card.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        private static float volumeValue = 1f;

        public static float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }
    }
}
