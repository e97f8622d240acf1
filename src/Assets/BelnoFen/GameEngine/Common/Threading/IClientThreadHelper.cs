namespace Assets.BelnoFen.GameEngine.Common.Threading
{
    using System;

    /// <summary>
    /// Runs work in background threads, in the main thread (queued for its next update) and after a delay.
    /// </summary>
    public interface IClientThreadHelper
    {
        event Action OnUpdate;

        bool IsMainThread { get; }

        Task ExecuteInBackground(Action action);

        void ExecuteInMainThread(Action action);

        void ExecuteTimed(Action action, float delayMilliseconds);
    }
}
