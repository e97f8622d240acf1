/*
 * Mech mount whose attack cooldown is shortened from 0.4 to 0.2 seconds.
 */
namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
    public class MountMechModel : MountModel {
        protected override void Awake()
        {
            mountAttackDelay = 0.2f;
            base.Awake();
        }
    }
}
