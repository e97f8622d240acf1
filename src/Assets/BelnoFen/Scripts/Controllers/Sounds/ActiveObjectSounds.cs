/*
 * Plays a one-shot sound when the player collides with this object. Start requests the ActionSound
 * clip from AudioLoader and waits for it through ExecuteInBackground. When the clip arrives, that
 * worker hands it to ExecuteInMainThread, which assigns it to the AudioSource where Unity objects
 * are handled.
 */
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Sounds
{
    public class ActiveObjectSounds : MonoBehaviour
    {
        public SoundAction ActionSound;
        private AudioClip audioClip;
        private AudioSource audioSource;

        private void Start()
        {
            audioSource = GetComponent<AudioSource>();
            audioSource.loop = false;

            var task = AudioLoader.LoadAudioClip(ActionSound);
            ClientThreading.Current.ExecuteInBackground(ThreadWorker);

            void ThreadWorker()
            {
                var clip = task.Await();
                // If loading yields no clip, the source keeps no clip, so Play on collision
                // produces nothing.
                if (!ReferenceEquals(clip, null))
                {
                    audioClip = clip.AudioClip;
                    ClientThreading.Current.ExecuteInMainThread(MainThreadWorker);
                }
            }

            void MainThreadWorker()
            {
                audioSource.clip = audioClip;
            }
        }

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                audioSource.Play();
            }
        }
    }
}
