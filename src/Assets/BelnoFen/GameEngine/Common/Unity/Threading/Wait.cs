/*
 * Shared wait helpers: one reused WaitForEndOfFrame instance, and a helper that starts an unscaled
 * real-time wait on a given owner.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Threading
{
    using UnityEngine;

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

        public static Coroutine ForRealSeconds(MonoBehaviour owner, float seconds)
        {
            // Returns the started coroutine, so the caller can yield on it. It stops if the owner
            // is disabled or destroyed.
            return owner.StartCoroutine(new WaitForSecondsRealtime(seconds));
        }
    }
}
