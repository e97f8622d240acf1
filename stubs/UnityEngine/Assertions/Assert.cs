// Stand-in for UnityEngine.Assertions.Assert, written for this project (Dinocide scripts on .NET); not Unity's code.
// src/ imports the namespace but calls none of its checks, so the class holds none.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
