// Stand-in for UnityEngine.UI.Shadow, written for this project (Dinocide scripts on .NET); not Unity's code.
// The shadow a UI text or image is drawn with: holds its color and offset, nothing is drawn.
namespace UnityEngine.UI
{
    public class Shadow : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);

        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
    }
}
