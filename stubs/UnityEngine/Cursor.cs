// Stand-in for UnityEngine.Cursor, written for this project (Dinocide scripts on .NET); not Unity's code.
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible { get; set; }
    }
}
