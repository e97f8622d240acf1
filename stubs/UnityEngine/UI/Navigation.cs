// Stand-in for UnityEngine.UI.Navigation, written for this project (Dinocide scripts on .NET); not Unity's code.
// How the focus moves from a Selectable: automatically, or to the explicit neighbour of each direction.
namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode { get; set; }

        public Selectable selectOnUp { get; set; }

        public Selectable selectOnDown { get; set; }

        public Selectable selectOnLeft { get; set; }

        public Selectable selectOnRight { get; set; }
    }
}
