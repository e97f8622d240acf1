/*
 * While a Player-tagged object stays in contact with this collider, switches that player's
 * environment movement to the ice controller, unless the player's data name is Styrako.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements.Environment;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectSlidingController : MonoBehaviour
    {
        private PlayerModel player;

        void OnCollisionStay2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                player = collision2D.gameObject.GetComponent<PlayerModel>();
                // The bool test uses Unity's object check, so a missing or destroyed PlayerModel
                // skips the switch.
                if (player && player.DataObject.Name != "Styrako")
                {
                    player.MovementController.EnvironmentMovementController = IceMovementController.Instance;
                }
            }
        }
    }
}
