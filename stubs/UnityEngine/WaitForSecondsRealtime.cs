// Stand-in for UnityEngine.WaitForSecondsRealtime, written for this project (Dinocide scripts on .NET); not Unity's code.
// Waits for unscaled time to pass.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float waitUntil;

        public WaitForSecondsRealtime(float time)
        {
            this.waitUntil = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < this.waitUntil; }
        }
    }
}
