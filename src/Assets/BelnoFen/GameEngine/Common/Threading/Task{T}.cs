namespace Assets.BelnoFen.GameEngine.Common.Threading
{
    using System;

    /// <summary>
    /// A <see cref="Task" /> that computes a value; <see cref="Result" /> holds it once the task has ended
    /// (the default value if it failed or was aborted).
    /// </summary>
    public class Task<T> : Task
    {
        private readonly Func<T> func;

        private T result;

        public Task(Func<T> func, bool isStartImmediately)
            : base(null, false)
        {
            this.func = func;
            if (isStartImmediately)
            {
                this.Start();
            }
        }

        public T Result
        {
            get
            {
                return this.HasEnded && !this.IsAborted ? this.result : default(T);
            }
        }

        public new T Await()
        {
            base.Await();
            return this.Result;
        }

        protected override void Execute()
        {
            this.result = this.func();
        }
    }
}
