// Stand-in for UnityEngine.CustomYieldInstruction, written for this project (Dinocide scripts on .NET); not Unity's code.
// A coroutine yielding it waits while keepWaiting is true.
using System.Collections;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return this.keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
