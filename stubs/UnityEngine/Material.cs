// Stand-in for UnityEngine.Material, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds the values a renderer draws with (its main color); nothing is drawn.
namespace UnityEngine
{
    public class Material : Object
    {
        internal Material()
        {
            this.color = Color.white;
        }

        public Color color { get; set; }
    }
}
