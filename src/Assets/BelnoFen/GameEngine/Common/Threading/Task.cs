/*
 * A one-shot unit of work with three states, Created, Running and Ended, moved by interlocked
 * compare-exchange so the action runs at most once, whether from a thread-pool item queued by
 * Start or inline through Await or DoInternal. Ending, by completion, exception or Abort, sets a
 * manual-reset event that Await waits on.
 */
namespace Assets.BelnoFen.GameEngine.Common.Threading
{
    using System;
    using System.Threading;

    using Assets.BelnoFen.Scripts;

    public class Task
    {
        private const int StateCreated = 0;

        private const int StateRunning = 1;

        private const int StateEnded = 2;

        private readonly Action action;

        private readonly ManualResetEvent endedEvent = new ManualResetEvent(false);

        private volatile bool isAborted;

        private int state;

        public Task(Action action, bool isStartImmediately)
        {
            this.action = action;
            if (isStartImmediately)
            {
                this.Start();
            }
        }

        public bool HasEnded
        {
            get
            {
                // An aborted task counts as ended at once, even while its action is still running.
                return this.isAborted || Volatile.Read(ref this.state) == StateEnded;
            }
        }

        public bool IsAborted
        {
            get
            {
                return this.isAborted;
            }
        }

        public void Abort()
        {
            this.isAborted = true;
            // Only a task not yet started moves to Ended; a running one keeps its state, but the
            // event is set anyway, so Await returns without waiting for it.
            Interlocked.CompareExchange(ref this.state, StateEnded, StateCreated);
            this.endedEvent.Set();
        }

        public void Await()
        {
            // A task not yet started runs on the calling thread instead of waiting for the pool.
            if (Volatile.Read(ref this.state) == StateCreated)
            {
                this.DoInternal();
            }

            this.endedEvent.WaitOne();
        }

        public void DoInternal()
        {
            // Only the caller that moves Created to Running executes the action; later or
            // concurrent callers return at once.
            if (Interlocked.CompareExchange(ref this.state, StateRunning, StateCreated) != StateCreated)
            {
                return;
            }

            try
            {
                if (!this.isAborted)
                {
                    this.Execute();
                }
            }
            catch (Exception ex)
            {
                // An exception is logged, when a logger exists, and still ends the task.
                Global.Logger?.LogException(ex, "Task execution exception");
            }
            finally
            {
                Volatile.Write(ref this.state, StateEnded);
                this.endedEvent.Set();
            }
        }

        public void Start()
        {
            ThreadPool.QueueUserWorkItem(_ => this.DoInternal());
        }

        protected virtual void Execute()
        {
            this.action?.Invoke();
        }
    }
}
