// Stand-in for UnityEngine.TextAnchor, written for this project (Dinocide scripts on .NET); not Unity's code.
// Where a Text places its lines inside its rectangle.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0
    }
}
