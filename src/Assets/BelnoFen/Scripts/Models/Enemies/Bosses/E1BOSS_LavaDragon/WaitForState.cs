/*
 * A custom yield instruction that holds a coroutine until the Animator's base layer (layer 0) is
 * in the state with the given name, checked each time Unity polls keepWaiting.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.E1BOSS_LavaDragon
{
    public class WaitForState : CustomYieldInstruction
    {
        private readonly Animator animator;
        private readonly string stateName;
        public WaitForState(Animator animator, string stateName)
        {
            this.animator = animator;
            this.stateName = stateName;
        }

        public override bool keepWaiting
        {
            get
            {
                // A state on any other layer does not count. If the state is never reached, the
                // coroutine waits forever.
                var isPlaying = this.animator.GetCurrentAnimatorStateInfo(0).IsName(this.stateName);
                return !isPlaying;
            }
        }
    }
}
