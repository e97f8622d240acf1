// Stand-in for UnityEngine.Events.UnityAction, written for this project (Dinocide scripts on .NET); not Unity's code.
// A callback with no arguments, as UnityEvent listeners are.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
