// Stand-in for UnityEngine.SpriteRenderer, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds the sprite it shows.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
