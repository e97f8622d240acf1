// Stand-in for UnityEngine.Events.UnityEvent, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds its listeners in the order they were added and calls each of them on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            this.listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var listener in this.listeners.ToArray())
            {
                listener();
            }
        }
    }
}
