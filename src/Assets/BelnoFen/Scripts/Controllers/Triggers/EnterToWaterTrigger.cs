/*
 * Marks the player as in or out of water, depending on EnterWater, when a Player-tagged collider
 * crosses this trigger. It changes the session mount's movement controller if a mount exists,
 * otherwise the player's. Entering also plays the water jump sound and kills a mount whose name is
 * not Plesio.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Triggers
{
    public class EnterToWaterTrigger : MonoBehaviour
    {
        public bool EnterWater = true;

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.gameObject.tag == "Player")
            {
                // The PlayerModel and MountModel are looked up on the collider's parent, so the
                // tagged collider must sit on a child object.
                var player = collider2D.transform.parent.gameObject
                    .GetComponent<Models.Player.PlayerModel>();
                
                var mount = collider2D.transform.parent.gameObject
                    .GetComponent<Models.Player.Mounts.MountModel>();

                // Without a PlayerModel on the parent, nothing changes.
                if (player != null)
                {
                    var playerMovement = 
                        GameSessionModel.MountModel != null 
                            ? GameSessionModel.MountModel.MovementController
                            : GameSessionModel.PlayerModel.MovementController;
                    
                    if (EnterWater)
                    {
                        if (mount != null && mount.DataObject.Name != "Plesio")
                        {
                            mount.DataObject.IsDead = true;
                        }

                        AudioSystem.PlaySound(SoundAction.d_water_jump_01);
                        playerMovement.IsInWater = true;
                    }
                    else
                    {
                        playerMovement.IsInWater = false;
                    }
                }
            }
        }
    }
}
