// Stand-in for UnityEngine.FontStyle, written for this project (Dinocide scripts on .NET); not Unity's code.
// The style a Text draws its font with.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }
}
