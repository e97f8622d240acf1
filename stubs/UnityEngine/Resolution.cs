// Stand-in for UnityEngine.Resolution, written for this project (Dinocide scripts on .NET); not Unity's code.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }
    }
}
