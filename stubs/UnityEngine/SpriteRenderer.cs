// Stand-in for UnityEngine.SpriteRenderer, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds the sprite it shows and its tint.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public SpriteRenderer()
        {
            this.color = Color.white;
        }

        public Sprite sprite { get; set; }

        public Color color { get; set; }
    }
}
