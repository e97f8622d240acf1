// Stand-in for UnityEngine.Events.UnityEvent<T0>, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds its one-argument listeners in the order they were added and calls each of them on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            this.listeners.Add(call);
        }

        internal void RemoveListener(UnityAction<T0> call)
        {
            this.listeners.Remove(call);
        }

        internal void Invoke(T0 arg0)
        {
            foreach (var listener in this.listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}
