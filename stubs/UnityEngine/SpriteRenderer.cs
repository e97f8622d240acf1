// Stand-in for UnityEngine.SpriteRenderer, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds the sprite it shows, its tint and flips.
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

        public bool flipX { get; set; }

        public bool flipY { get; set; }
    }
}
