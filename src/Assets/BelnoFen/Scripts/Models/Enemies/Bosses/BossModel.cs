/*
 * Enemy model that lets other scripts set or reset a named trigger on its inherited animator.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses
{
    public class BossModel : EnemyModel
    {      
        public void ResetTrigger(string name)
        {
            animator.ResetTrigger(name);
        }

        public void SetTrigger(string name)
        {
            animator.SetTrigger(name);
        }
    }
}
