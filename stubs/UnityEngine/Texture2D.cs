// Stand-in for UnityEngine.Texture2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// Art is engine data: a texture here is a blank image of a given size.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        internal Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }

        internal int height { get; private set; }
    }
}
