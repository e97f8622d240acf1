/*
 * Records one thread as the main thread and compares against it by reference. Until SetMainThread
 * is called, IsMainThread is false on every thread.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Threading
{
    using System.Threading;

    public static class ThreadValidation
    {
        /// <summary>
        /// Volatile, so a value set on one thread is seen by readers on the others.
        /// </summary>
        private static volatile Thread mainThread;

        public static bool IsMainThread
        {
            get
            {
                return ReferenceEquals(Thread.CurrentThread, mainThread);
            }
        }

        public static Thread MainThread
        {
            get
            {
                return mainThread;
            }
        }

        public static void SetMainThread(Thread thread)
        {
            mainThread = thread;
        }
    }
}
