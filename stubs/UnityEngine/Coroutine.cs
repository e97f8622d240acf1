// Stand-in for UnityEngine.Coroutine, written for this project (Dinocide scripts on .NET); not Unity's code.
// A running IEnumerator of a MonoBehaviour: nested IEnumerators run inside it, and each yielded instruction
// tells the frame loop when to move it on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Coroutine is an opaque handle with no members of its own. This one also keeps the
    /// stack of running IEnumerators, the awaited yield value and the resume time, which FrameLoop
    /// drives through IsReady and Advance.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        private object waitingFor;

        private float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.Owner = owner;
            this.Routine = routine;
            this.stack.Push(routine);
        }

        internal enum Phase
        {
            Update,
            FixedUpdate,
            EndOfFrame
        }

        internal MonoBehaviour Owner { get; private set; }

        internal IEnumerator Routine { get; private set; }

        internal bool IsDone { get; private set; }

        internal void Stop()
        {
            this.IsDone = true;
        }

        internal bool IsReady(Phase phase)
        {
            if (this.IsDone)
            {
                return false;
            }

            switch (this.waitingFor)
            {
                case WaitForFixedUpdate _:
                    return phase == Phase.FixedUpdate;
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
                case WaitForSeconds _:
                    return phase == Phase.Update && Time.time >= this.resumeAt;
                case Coroutine other:
                    return phase == Phase.Update && other.IsDone;
                case IEnumerator custom:
                    return phase == Phase.Update && !custom.MoveNext();
                default:
                    return phase == Phase.Update;
            }
        }

        internal void Advance()
        {
            while (!this.IsDone)
            {
                var top = this.stack.Peek();
                bool hasNext;
                try
                {
                    hasNext = top.MoveNext();
                }
                catch (System.Exception exception)
                {
                    Debug.LogException(exception);
                    this.IsDone = true;
                    return;
                }

                if (this.IsDone)
                {
                    return;
                }

                if (!hasNext)
                {
                    this.stack.Pop();
                    if (this.stack.Count == 0)
                    {
                        this.IsDone = true;
                    }

                    continue;
                }

                var yielded = top.Current;
                if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction))
                {
                    this.stack.Push(nested);
                    continue;
                }

                this.waitingFor = yielded;
                if (yielded is WaitForSeconds wait)
                {
                    this.resumeAt = Time.time + wait.Seconds;
                }

                return;
            }
        }
    }
}
