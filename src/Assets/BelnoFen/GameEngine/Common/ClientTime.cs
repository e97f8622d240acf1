/*
 * Offers a clock started when the class is first used and a per-frame stopwatch for timing work
 * within a frame, with the frame budget for main-thread queue tasks fixed at 5 ms by the static
 * constructor.
 */
using System.Diagnostics;

namespace Assets.BelnoFen.GameEngine.Common
{
    public static class ClientTime
    {
        public static readonly Stopwatch Watch;

        private static readonly Stopwatch StopwatchFrameProcessing;

        static ClientTime()
        {
            Watch = new Stopwatch();
            StopwatchFrameProcessing = new Stopwatch();
            MaximumMillisecondsForMainThreadQueueTaskProcessing = 5;

            Watch.Start();
        }

        public static double ClientTimeRealAccurateMs
        {
            get
            {
                // Whole milliseconds since that first use, returned as a double.
                return Watch.ElapsedMilliseconds;
            }
        }

        public static long CurrentFrameProcessingElapsedMilliseconds
        {
            get
            {
                return StopwatchFrameProcessing.ElapsedMilliseconds;
            }
        }

        public static long MaximumMillisecondsForMainThreadQueueTaskProcessing { get; private set; }

        /// <summary>
        /// The frame stopwatch reads zero until the first call here; each call restarts it from
        /// zero.
        /// </summary>
        public static void ResetFrameProcessingStopwatch()
        {
            StopwatchFrameProcessing.Reset();
            StopwatchFrameProcessing.Start();
        }
    }
}
