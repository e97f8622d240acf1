/*
 * Coroutine helpers: one wraps a single action, the other runs several coroutine factories one
 * after another and flattens nested enumerators.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Threading
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    public static class CoroutineHelper
    {
        /// <summary>
        /// The action runs on the first MoveNext, not when the coroutine is created, and then the
        /// coroutine ends.
        /// </summary>
        public static IEnumerator CreateCoroutine(Action action)
        {
            action();
            yield break;
        }

        /// <summary>Runs nested coroutines inside, so it may also be stepped by hand (MusicSource's pause does).</summary>
        public static IEnumerator ExecuteQueued(params Func<IEnumerator>[] coroutineFactories)
        {
            // Each factory is called only after the previous coroutine has finished, and a null
            // result is skipped. The stack runs nested enumerators to completion before their
            // parent continues.
            var stack = new Stack<IEnumerator>();
            foreach (var factory in coroutineFactories)
            {
                var coroutine = factory();
                if (coroutine == null)
                {
                    continue;
                }

                stack.Push(coroutine);
                while (stack.Count > 0)
                {
                    var top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }

                    var current = top.Current;
                    // CustomYieldInstruction is an IEnumerator too, but Unity has to receive it to
                    // do the waiting, so it is passed out rather than stepped here.
                    if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                    {
                        stack.Push(nested);
                        continue;
                    }

                    yield return current;
                }
            }
        }
    }
}
