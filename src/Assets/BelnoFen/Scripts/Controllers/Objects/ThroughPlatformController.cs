/*
 * Sets the player's gravity scale to 1 while the player touches this platform. On the first frame
 * after contact ends it sets the scale to 0 and forgets the player's body until the next
 * collision.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class ThroughPlatformController : MonoBehaviour
    {
        private PlayerModel playerModel;
        private GameObject player;
        private Rigidbody2D playerRigidbody2D;
        private bool addGravityWhileStaying;

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                player = collision2D.gameObject;
                // If the colliding object has no PlayerModel, the one seen earlier is kept.
                playerModel = player.GetComponent<PlayerModel>() ?? playerModel;
                if (!ReferenceEquals(playerModel, null))
                {
                    playerRigidbody2D = playerModel.MovementController.PlayerRigidbody2D;
                    addGravityWhileStaying = true;
                }
            }
        }

        private void OnCollisionExit2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                addGravityWhileStaying = false;
            }
        }

        private void Update()
        {
            // No body has been recorded yet, or it was already released.
            if (!playerRigidbody2D)
            {
                return;
            }

            if (addGravityWhileStaying)
            {
                playerRigidbody2D.gravityScale = 1;
            }
            else
            {
                playerRigidbody2D.gravityScale = 0;
                // Clearing the body stops Update from writing gravity again until a new collision
                // sets it.
                playerRigidbody2D = null;
            }
        }
    }
}
