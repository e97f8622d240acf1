// Stand-in for UnityEngine.Sprite, written for this project (Dinocide scripts on .NET); not Unity's code.
// Art is engine data: a sprite here is a blank placeholder with a name, drawn from a blank one-pixel texture.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private readonly Texture2D blankTexture = new Texture2D(1, 1);

        public Texture2D texture
        {
            get { return this.blankTexture; }
        }
    }
}
