// Stand-in for UnityEngine.WaitForFixedUpdate, written for this project (Dinocide scripts on .NET); not Unity's code.
// A coroutine yielding it resumes after the next fixed step.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
