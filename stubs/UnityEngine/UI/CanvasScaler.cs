// Stand-in for UnityEngine.UI.CanvasScaler, written for this project (Dinocide scripts on .NET); not Unity's code.
// How a Canvas is scaled to the screen: holds the scale mode and the pixels per unit of dynamic text.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0
        }

        public ScaleMode uiScaleMode { get; set; }

        public float dynamicPixelsPerUnit { get; set; } = 1f;
    }
}
