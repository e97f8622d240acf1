// Stand-in for UnityEngine.Events.UnityAction<T0>, written for this project (Dinocide scripts on .NET); not Unity's code.
// A callback with one argument, as UnityEvent<T0> listeners are.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
