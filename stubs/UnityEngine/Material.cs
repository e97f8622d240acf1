// Stand-in for UnityEngine.Material, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds the values a renderer draws with (its main color); nothing is drawn.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material()
        {
            this.color = Color.white;
        }

        public Material(Material source)
        {
            this.color = source.color;
            this.name = source.name;
        }

        public Color color { get; set; }
    }
}
