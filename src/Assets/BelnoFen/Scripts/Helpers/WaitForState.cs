/*
 * A yield instruction that keeps a coroutine suspended until layer 0 of the animator is in the
 * named state, with Unity checking keepWaiting each frame.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Helpers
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
            get { return !animator.GetCurrentAnimatorStateInfo(0).IsName(stateName); }
        }
    }
}
