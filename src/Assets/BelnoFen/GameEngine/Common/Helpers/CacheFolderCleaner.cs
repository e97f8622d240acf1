/*
 * Periodically deletes files under a folder whose last access time is older than a set age. Each
 * run resets CleanupCacheDirectoryFinished, moves to the main thread and then to a background
 * thread to walk the tree. Every outcome ends in OnCacheCleanupCompleted, which signals the event
 * and schedules the next run through ClientThreading after CleanCacheIntervalMs. The constructor
 * schedules nothing; the cycle begins with the first call to CleanCacheDirectoryTimerCallback.
 */
using System;
using System.IO;
using System.Threading;
using Assets.BelnoFen.Scripts;

namespace Assets.BelnoFen.GameEngine.Common.Helpers
{
    public class CacheFolderCleaner
    {
        private const float CleanCacheIntervalMs = 10 * 60 * 1000; // every 10 minutes

        public readonly string PathToClean;

        private readonly TimeSpan CacheExpirationTime;

        /// <summary>
        /// Unsignaled while a pass is running and signaled when it ends, so other threads can wait
        /// for the current pass to finish.
        /// </summary>
        public readonly ManualResetEvent
            CleanupCacheDirectoryFinished = new ManualResetEvent(false);

        public CacheFolderCleaner(string pathToClean, TimeSpan cacheExpirationTimeSpan)
        {
            this.PathToClean = pathToClean;
            this.CacheExpirationTime = cacheExpirationTimeSpan;
        }

        public void CleanCacheDirectoryTimerCallback()
        {
            this.CleanupCacheDirectoryFinished.Reset();

            // A missing folder still counts as a finished run, so the event is set and the next
            // check is scheduled.
            if (!Directory.Exists(this.PathToClean))
            {
                this.OnCacheCleanupCompleted();
                return;
            }

            // run in the main thread to ensure that any paths (or whatsoever) aren't used
            // as the sound might still being loaded
            ClientThreading.Static.ExecuteInMainThread(
                () =>
                {
                    // execute the cleanup in the background thread
                    ClientThreading.Static.ExecuteInBackground(
                        () =>
                        {
                            try
                            {
                                // An exception while listing a directory ends the rest of the pass
                                // and is logged. The finally block still signals and reschedules.
                                this.CleanupCacheDirectoryRecursive(
                                    new DirectoryInfo(this.PathToClean));
                            }
                            catch (Exception ex)
                            {
                                Global.Logger.LogException(
                                    ex,
                                    "Audio files cache cleanup exception");
                            }
                            finally
                            {
                                this.OnCacheCleanupCompleted();
                            }
                        });
                });
        }

        /// <summary>
        /// Only files are removed; directories are kept even when they end up empty. The reference
        /// time is taken once per directory. Example: with a 7-day expiration, a file last accessed
        /// 8 days before is deleted and one accessed 6 days before is kept.
        /// </summary>
        private void CleanupCacheDirectoryRecursive(DirectoryInfo directoryInfo)
        {
            var time = DateTime.Now;
            foreach (var file in directoryInfo.GetFiles())
            {
                var timeSinceLastAccess = time - file.LastAccessTime;
                if (timeSinceLastAccess < this.CacheExpirationTime)
                {
                    continue;
                }

                try
                {
                    System.IO.File.Delete(file.FullName);
                }
                catch
                {
                    // the file might be in use right now - it will be deleted on a later run
                }
            }

            foreach (var dir in directoryInfo.GetDirectories())
            {
                this.CleanupCacheDirectoryRecursive(dir);
            }
        }

        private void OnCacheCleanupCompleted()
        {
            // unblock any threads that might be waiting
            this.CleanupCacheDirectoryFinished.Set();
            

            // run the function again in {CleanCacheIntervalMs}
            ClientThreading.Static.ExecuteInMainThread(
                () =>
                {
                    // 10 × 60 × 1000 gives a delay of 600000 ms before the next pass.
                    ClientThreading.Static.ExecuteTimed(
                        this.CleanCacheDirectoryTimerCallback,
                        CleanCacheIntervalMs);
                });
        }
    }
}
