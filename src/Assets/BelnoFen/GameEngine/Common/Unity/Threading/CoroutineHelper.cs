namespace Assets.BelnoFen.GameEngine.Common.Unity.Threading
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// Builds coroutines out of other coroutines and plain actions.
    /// </summary>
    public static class CoroutineHelper
    {
        /// <summary>
        /// Wraps an action into a coroutine that runs it on its first step.
        /// </summary>
        public static IEnumerator CreateCoroutine(Action action)
        {
            action();
            yield break;
        }

        /// <summary>
        /// Runs the coroutines one after another, each created when its turn comes.
        /// Nested coroutines are run inside, so only the wait instructions are yielded
        /// (the result may be started as a coroutine or stepped by hand).
        /// </summary>
        public static IEnumerator ExecuteQueued(params Func<IEnumerator>[] coroutineFactories)
        {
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
