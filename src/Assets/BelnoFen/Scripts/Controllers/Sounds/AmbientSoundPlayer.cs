/*
 * Loops an ambient sound. Start requests the ActionSound clip and waits for it through
 * ExecuteInBackground, then sets the clip on the AudioSource and starts playback through
 * ExecuteInMainThread.
 */
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Sounds
{
    public class AmbientSoundPlayer : MonoBehaviour
    {
        public SoundAction ActionSound;
        private AudioClip audioClip;
        private AudioSource audioSource;

        private void Start()
        {
            audioSource = GetComponent<AudioSource>();
            // Looping is set before the clip arrives, so playback repeats once it begins.
            audioSource.loop = true;

            var beginTask = AudioLoader.LoadAudioClip(ActionSound);
            ClientThreading.Current.ExecuteInBackground(ThreadWorker);

            void ThreadWorker()
            {
                var clip = beginTask.Await();
                // If loading yields no clip, nothing is scheduled and the source stays silent.
                if (!ReferenceEquals(clip, null))
                {
                    audioClip = clip.AudioClip;
                    ClientThreading.Current.ExecuteInMainThread(MainThreadWorker);
                }
            }

            void MainThreadWorker()
            {
                audioSource.clip = audioClip;
                audioSource.Play();
            }
        }
    }
}
