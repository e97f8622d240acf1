/*
 * Adds a result to Task: Execute stores the function's return value, and Result hands it out only
 * once the task has ended without abort.
 */
namespace Assets.BelnoFen.GameEngine.Common.Threading
{
    using System;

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
                // A task whose function threw keeps default(T).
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
