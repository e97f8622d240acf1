/*
 * Declares a helper that runs actions in the background, on the main thread or after a delay, and
 * raises OnUpdate.
 */
namespace Assets.BelnoFen.GameEngine.Common.Threading
{
    using System;

    public interface IClientThreadHelper
    {
        event Action OnUpdate;

        bool IsMainThread { get; }

        Task ExecuteInBackground(Action action);

        void ExecuteInMainThread(Action action);

        void ExecuteTimed(Action action, float delayMilliseconds);
    }
}
