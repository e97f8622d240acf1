/*
 * While a Player-tagged collider stays in this trigger, puts its owning player on the swamp
 * movement controller. For the player named Ankilo, or when no PlayerModel is found on the
 * collider or its parents, the trigger becomes a solid collider instead.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements.Environment;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class SwampEnvironment : MonoBehaviour
    {
        void OnTriggerStay2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Player")
            {
                var playerModel = collider2D.GetComponentInParent<PlayerModel>();
                if (playerModel != null && playerModel.DataObject.Name != "Ankilo")
                {
                    playerModel.MovementController.EnvironmentMovementController = SwampMovementController.Instance;
                } else
                {
                    // From then on trigger callbacks stop and the area acts as solid ground for
                    // every body touching it.
                    this.GetComponent<Collider2D>().isTrigger = false;
                }

            }
        }
    }
}
