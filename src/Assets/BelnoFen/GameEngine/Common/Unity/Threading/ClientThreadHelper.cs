/*
 * A main-thread dispatcher. Any thread can queue plain or timed actions, and Update runs them on
 * the main thread. Each frame first runs the timed actions that are due, then the actions queued
 * before the frame until the frame-time budget is used up, then OnUpdate. Exceptions from any of
 * them are logged and swallowed. Awake makes this component ClientThreading.Current.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Threading
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;

    using Assets.BelnoFen.GameEngine.Common.Threading;
    using Assets.BelnoFen.Scripts;

    using UnityEngine;

    public class ClientThreadHelper : MonoBehaviour, IClientThreadHelper
    {
        /// <summary>
        /// Any thread enqueues, and only Update dequeues.
        /// </summary>
        private readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();

        /// <summary>
        /// Guarded by locking the list itself. It is unordered and scanned in full every frame.
        /// </summary>
        private readonly List<TimedAction> timedActions = new List<TimedAction>();

        /// <summary>
        /// Volatile, so background threads read the value most recently written by Update.
        /// </summary>
        private volatile float lastUpdateRealtimeMs;

        public event Action OnUpdate;

        public bool IsMainThread
        {
            get
            {
                return ThreadValidation.IsMainThread;
            }
        }

        public Task ExecuteInBackground(Action action)
        {
            return new Task(action, true);
        }

        /// <summary>
        /// The action never runs before this returns, even on the main thread; it waits for a later
        /// Update.
        /// </summary>
        public void ExecuteInMainThread(Action action)
        {
            this.mainThreadQueue.Enqueue(action);
        }

        public void ExecuteTimed(Action action, float delayMilliseconds)
        {
            // Unity's clock is read in the main thread only; other threads count from the last update
            var nowMs = this.IsMainThread || ThreadValidation.MainThread == null
                            ? Time.realtimeSinceStartup * 1000f
                            : this.lastUpdateRealtimeMs;
            // Due time is absolute, in real-time milliseconds. A main-thread call at 12.5 s with a
            // 200 ms delay is due at 12700. A background call counts from the last Update, so it
            // can fire up to a frame early.
            lock (this.timedActions)
            {
                this.timedActions.Add(new TimedAction(action, nowMs + delayMilliseconds));
            }
        }

        protected virtual void Awake()
        {
            // The most recently awakened helper becomes Current.
            ClientThreading.Current = this;
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(ClientThreading.Current, this))
            {
                ClientThreading.Current = null;
            }
        }

        /// <summary>
        /// Catching here keeps one failing action from stopping the rest of the frame's work. It
        /// logs through Global.Logger, or through Unity's log when there is none.
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (Global.Logger != null)
                {
                    Global.Logger.LogException(ex, "Main thread task exception");
                }
                else
                {
                    Debug.LogException(ex);
                }
            }
        }

        private void Update()
        {
            // Restarts the stopwatch that the queue budget below is measured against.
            ClientTime.ResetFrameProcessingStopwatch();
            var nowMs = Time.realtimeSinceStartup * 1000f;
            this.lastUpdateRealtimeMs = nowMs;

            List<Action> dueActions = null;
            lock (this.timedActions)
            {
                for (var i = 0; i < this.timedActions.Count; i++)
                {
                    var timedAction = this.timedActions[i];
                    if (timedAction.DueTimeMs > nowMs)
                    {
                        continue;
                    }

                    (dueActions = dueActions ?? new List<Action>()).Add(timedAction.Action);
                    // Stepping i back keeps the element shifted into slot i from being skipped.
                    this.timedActions.RemoveAt(i--);
                }
            }

            // These run outside the lock, so other threads are not held up while they execute.
            if (dueActions != null)
            {
                foreach (var action in dueActions)
                {
                    Run(action);
                }
            }

            // the work queued before this frame; what it queues itself runs next frame
            var count = this.mainThreadQueue.Count;
            // The budget is checked after each action, so at least one runs per frame. Whatever is
            // left stays queued for the next frame.
            while (count-- > 0 && this.mainThreadQueue.TryDequeue(out var queuedAction))
            {
                Run(queuedAction);
                if (ClientTime.CurrentFrameProcessingElapsedMilliseconds
                    >= ClientTime.MaximumMillisecondsForMainThreadQueueTaskProcessing)
                {
                    break;
                }
            }

            // Copied first so an unsubscribe between the check and the call cannot null it.
            var onUpdate = this.OnUpdate;
            if (onUpdate != null)
            {
                Run(onUpdate);
            }
        }

        private struct TimedAction
        {
            public readonly Action Action;

            public readonly float DueTimeMs;

            public TimedAction(Action action, float dueTimeMs)
            {
                this.Action = action;
                this.DueTimeMs = dueTimeMs;
            }
        }
    }
}
