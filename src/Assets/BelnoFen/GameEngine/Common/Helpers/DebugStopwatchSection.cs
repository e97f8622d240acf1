/*
 * Measures the time from construction to Dispose and logs it in whole milliseconds under the given
 * key, so a using block around some code reports how long that block took.
 */
using System;
using System.Diagnostics;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.Scripts;

namespace Assets.BelnoFen.GameEngine.Common.Helpers
{
    public class DebugStopwatchSection : IDisposable
    {
        public readonly string Key;

        private readonly Stopwatch timer;

        public DebugStopwatchSection(string key)
        {
            this.Key = key;

            this.timer = new Stopwatch();
            this.timer.Start();
        }

        /// <summary>
        /// The stopwatch is not stopped, so each further Dispose call logs a larger elapsed time.
        /// </summary>
        public void Dispose()
        {
            Global.Logger.Write(
                $"Stopwatch {this.Key}: {this.timer.ElapsedMilliseconds:0.##}ms",
                LogSeverity.Important);
        }
    }
}
