// Stand-in for UnityEngine.Space, written for this project (Dinocide scripts on .NET); not Unity's code.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
