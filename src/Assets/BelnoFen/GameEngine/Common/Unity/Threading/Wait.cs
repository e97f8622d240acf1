namespace Assets.BelnoFen.GameEngine.Common.Unity.Threading
{
    using UnityEngine;

    /// <summary>
    /// Wait instructions for coroutines.
    /// </summary>
    public static class Wait
    {
        private static readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();

        public static WaitForEndOfFrame ForEndOfFrame
        {
            get
            {
                return EndOfFrame;
            }
        }

        /// <summary>
        /// Waits for the real (unscaled) seconds to pass, as a coroutine of the owner
        /// (so it stops together with the owner's coroutines).
        /// </summary>
        public static Coroutine ForRealSeconds(MonoBehaviour owner, float seconds)
        {
            return owner.StartCoroutine(new WaitForSecondsRealtime(seconds));
        }
    }
}
