// Stand-in for UnityEngine.UI.Graphic, written for this project (Dinocide scripts on .NET); not Unity's code.
// A UI element that is drawn with a color (Text, Image); it holds the color, nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
