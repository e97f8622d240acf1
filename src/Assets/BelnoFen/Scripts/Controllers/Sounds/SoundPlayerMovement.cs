/*
 * Controls a movement sound loop that starts when IsPlaying becomes true and stops when it becomes
 * false. The component disables itself at Start, but the property still works on the disabled
 * component.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Sounds
{
    public class SoundPlayerMovement : MonoBehaviour
    {
        private PlayerMovementController playerMovementController;

        private AudioSource audioSource;

        private AudioClip movementAudioClip;
        private AudioClip fallDownAudioClip;

        private bool isPlaying;
        private SoundAction fallSoundAction = SoundAction.a_generic_fall;
        private float fallPlayDelay = 0.5f;

        public bool IsPlaying
        {
            get => isPlaying;
            set
            {
                // Setting the same value again does nothing, so a loop that is already playing is
                // not restarted.
                if (isPlaying == value)
                {
                    return;
                }

                isPlaying = value;
                if (isPlaying)
                {
                    audioSource.loop = true;
                    audioSource.clip = movementAudioClip;
                    audioSource.Play();
                }
                else
                {
                    audioSource.Stop();
                }
            }
        }

        private void Start()
        {
            enabled = false;
        }
    }
}
