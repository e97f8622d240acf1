namespace Assets.BelnoFen.GameEngine.Common.Threading
{
    using System;
    using System.Threading;

    using Assets.BelnoFen.Scripts;

    /// <summary>
    /// A piece of work that runs once: in a background thread when started at creation,
    /// or in the thread that calls <see cref="DoInternal" /> (or the first <see cref="Await" />).
    /// Other threads may wait for it with <see cref="Await" />.
    /// </summary>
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

        /// <summary>
        /// Marks the task as aborted: it will not run if it has not started yet, and whoever waits for it is released at once.
        /// </summary>
        public void Abort()
        {
            this.isAborted = true;
            Interlocked.CompareExchange(ref this.state, StateEnded, StateCreated);
            this.endedEvent.Set();
        }

        /// <summary>
        /// Blocks until the task has ended (or is aborted). A task that has not been started yet runs in the calling thread.
        /// </summary>
        public void Await()
        {
            if (Volatile.Read(ref this.state) == StateCreated)
            {
                this.DoInternal();
            }

            this.endedEvent.WaitOne();
        }

        /// <summary>
        /// Runs the task in the calling thread, unless it has already run, is running or was aborted.
        /// </summary>
        public void DoInternal()
        {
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
                Global.Logger?.LogException(ex, "Task execution exception");
            }
            finally
            {
                Volatile.Write(ref this.state, StateEnded);
                this.endedEvent.Set();
            }
        }

        /// <summary>
        /// Runs the task in a thread of the thread pool.
        /// </summary>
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
