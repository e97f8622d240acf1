// Stand-in for UnityEngine.ForceMode2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// How Rigidbody2D.AddForce applies a force: over the step (Force) or at once (Impulse).
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }
}
