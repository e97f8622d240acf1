// Stand-in for UnityEngine.Canvas, written for this project (Dinocide scripts on .NET); not Unity's code.
// The root of a UI: holds how and where it is drawn (render mode, camera, order, pixel-perfect); nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public Camera worldCamera { get; set; }

        public bool pixelPerfect { get; set; }

        public int sortingOrder { get; set; }
    }
}
