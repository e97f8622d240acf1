// Stand-in for UnityEngine.YieldInstruction, written for this project (Dinocide scripts on .NET); not Unity's code.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
