/*
 * Sets or clears the worm's "ShowAndHide" and "ShowAndStay" animation triggers through the
 * inherited SetTrigger and ResetTrigger calls.
 */
using Assets.BelnoFen.Scripts.Models.Enemies;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.SandWorm
{
    public class SandWormBoss : BossModel
    {
        public void SpawnAndHide()
        {
            SetTrigger("ShowAndHide");
        }

        public void SpawnAndStay()
        {
            SetTrigger("ShowAndStay");
        }

        public void ResetTriggers()
        {
            ResetTrigger("ShowAndHide");
            ResetTrigger("ShowAndStay");
        }
    }
}
