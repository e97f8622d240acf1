// Stand-in for UnityEngine.WaitForEndOfFrame, written for this project (Dinocide scripts on .NET); not Unity's code.
// A coroutine yielding it resumes at the end of the current frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
