// Stand-in for UnityEngine.Font, written for this project (Dinocide scripts on .NET); not Unity's code.
// Fonts are engine data: a font here is a named placeholder that a Text holds (see Resources).
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
