/*
 * Slows the player while they are inside this trigger. Entering sets MovementSpeed to
 * SpeedInWater, and leaving restores the speed read from the session's player when this object
 * started.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class SurfaceResistanceController : MonoBehaviour
    {
        public float SpeedInWater = 7f;
        private float originSpeed;

        private void Start()
        {
            // Captured once at Start, so any later change to the player's speed is overwritten
            // with this value on exit.
            originSpeed = GameSessionModel.PlayerModel.MovementController.MovementSpeed;
        }

        private void OnTriggerExit2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Player")
            {
                var player = collider2D.gameObject.GetComponent<PlayerModel>();
                if (player != null)
                {
                    player.MovementController.MovementSpeed = originSpeed;
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Player")
            {
                var player = collider2D.gameObject.GetComponent<PlayerModel>();
                if (player != null)
                {
                    // With the default of 7, the player moves at speed 7 until they leave the
                    // trigger.
                    player.MovementController.MovementSpeed = SpeedInWater;
                }
            }
        }
    }
}
