// Stand-in for UnityEngine.WaitForSeconds, written for this project (Dinocide scripts on .NET); not Unity's code.
// A coroutine yielding it resumes once that much scaled time has passed.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
            this.Seconds = seconds;
        }

        internal float Seconds { get; private set; }
    }
}
