/*
 * Works as a launch pad. When a Player-tagged collider with a PlayerModel enters the trigger, it
 * fires the isActivated animation, sends the player upward and plays the generic jump sound. The
 * Animator is fetched in Start.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectJumpController : MonoBehaviour
    {
        private Animator animator;

        public float ForcePower = 1f;

        private void JumpTrigger(GameObject playerObject)
        {
            var playerRigidbody2d = playerObject.GetComponent<Rigidbody2D>();
            var jumpForce = this.ForcePower;

            jumpForce *= 100f;
            // Overwriting velocity first discards any fall speed. With ForcePower 1 and a 0.02 s
            // fixed step the velocity becomes (0, 2), and then the 100-unit upward impulse is
            // added on top.
            playerRigidbody2d.velocity =
                (Vector2.up * jumpForce) * Time.fixedDeltaTime;
            playerRigidbody2d.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
        }

        private void OnTriggerEnter2D(Collider2D collider2d)
        {
            if (collider2d.tag == "Player")
            {
                var player = collider2d.gameObject;
                PlayerModel playerModel = player.GetComponent<PlayerModel>();

                if (playerModel != null)
                {
                    this.animator.SetTrigger("isActivated");
                    this.JumpTrigger(player);

                    AudioSystem.PlaySound(SoundAction.a_generic_jump_01);
                }
            }
        }

        private void Start()
        {
            this.animator = this.GetComponent<Animator>();
        }
    }
}
