// Stand-in for UnityEngine.Events.UnityEvent, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds its listeners in the order they were added and calls each of them on Invoke.
using System;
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

        /// <summary>Adds to the copy's event the listeners that call a method of a copied object, pointed at its copy.</summary>
        internal void CopyListeners(UnityEvent copy, Dictionary<object, object> map)
        {
            foreach (var listener in this.listeners)
            {
                if (listener.Target != null && map.TryGetValue(listener.Target, out var target))
                {
                    copy.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, listener.Method));
                }
            }
        }
    }
}
