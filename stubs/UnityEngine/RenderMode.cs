// Stand-in for UnityEngine.RenderMode, written for this project (Dinocide scripts on .NET); not Unity's code.
// Where a Canvas draws: over the screen, in front of a camera, or in the world.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }
}
