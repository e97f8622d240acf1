/*
 * Caches one value per key, created on demand by createFunc and released through disposeAction.
 * Each entry holds a strong and a weak reference. A sweep on a repeating timer drops the strong
 * reference of entries not read within the timeout, so such a value lives on only while something
 * else holds it. Get creates values directly on the main thread. On other threads, concurrent
 * callers for the same key share one creation task: its first caller runs it and the rest await
 * it. Both dictionaries are guarded by locking the cache dictionary.
 */
namespace Assets.BelnoFen.GameEngine.Common.Utils
{
    using Assets.BelnoFen.GameEngine.Common.Extensions;
    using Assets.BelnoFen.GameEngine.Common.Logging;
    using Assets.BelnoFen.GameEngine.Common.Threading;
    using static Assets.BelnoFen.Scripts.Global;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class AsyncCache<TKey, TValue> where TValue : class
    {
        /// <summary>
        /// Consulted when an entry whose strong reference was dropped gets it back from the weak
        /// reference; false makes the entry dispose itself and read as dead, and a null delegate
        /// treats every revived value as alive.
        /// </summary>
        public readonly Func<TValue, bool> ValidateIsObjectAlive;

        /// <summary>
        /// Creation tasks in progress for calls made off the main thread, one per key; read and
        /// written only under the lock on the cache dictionary.
        /// </summary>
        private readonly IDictionary<TKey, Task<TValue>> activeTasks;

        /// <summary>
        /// Live and dead entries by key; this dictionary is also the lock object for activeTasks.
        /// </summary>
        private readonly IDictionary<TKey, AsyncCacheEntry> cache;

        private readonly Func<TKey, TValue> createFunc;

        private readonly Action<TValue> disposeAction;

        /// <summary>
        /// Last background sweep started; a new sweep is skipped while this one has not ended.
        /// </summary>
        private Task checkCacheTask;

        public AsyncCache(
            Func<TKey, TValue> createFunc,
            Action<TValue> disposeAction,
            IEqualityComparer<TKey> keyComparer,
            Func<TValue, bool> validateIsObjectAlive = null,
            float cacheTimeoutSeconds = 60f,
            float checkOldEntriesIntervalSeconds = 40f)
        {
            // Both dictionaries share the same comparer, so a key found in one matches the same
            // key in the other.
            this.activeTasks = new Dictionary<TKey, Task<TValue>>(keyComparer);
            this.cache = new Dictionary<TKey, AsyncCacheEntry>(keyComparer);
            this.createFunc = createFunc;
            this.disposeAction = disposeAction;
            this.ValidateIsObjectAlive = validateIsObjectAlive;

            // Seconds are stored as milliseconds to compare against the client clock, e.g. the
            // default 60f becomes 60000.
            this.CacheTimeoutMs = cacheTimeoutSeconds * 1000f;
            this.CheckOldEntriesIntervalMilliseconds = checkOldEntriesIntervalSeconds * 1000f;

            // The first sweep is scheduled from the main thread with the check interval; each
            // sweep then reschedules itself.
            ClientThreading.Static.ExecuteInMainThread(
                () =>
                {
                    ClientThreading.Static.ExecuteTimed(this.CheckCacheForOldEntries, this.CheckOldEntriesIntervalMilliseconds);
                });
        }

        public int ActiveTasksCount => this.activeTasks.Count;

        public float CacheTimeoutMs { get; private set; }

        public float CheckOldEntriesIntervalMilliseconds { get; private set; }

        public bool IsReportAboutCacheDeletion { get; set; }

        public void CancelTasks()
        {
            // Unlocked fast exit; the count is checked again inside the lock because another
            // thread may have cleared the tasks in between.
            if (this.activeTasks.Count == 0)
            {
                return;
            }

            lock (this.cache)
            {
                if (this.activeTasks.Count == 0)
                {
                    return;
                }

                // Aborts a snapshot of the tasks and then empties the dictionary.
                foreach (var task in this.activeTasks.Values.ToList())
                {
                    task.Abort();
                }

                this.activeTasks.Clear();
            }
        }

        public void CheckCacheForOldEntries()
        {
            // While the previous sweep is still running, this round is skipped and only the next
            // one is scheduled, so sweeps never overlap.
            if (this.checkCacheTask != null
                && !this.checkCacheTask.HasEnded)
            {
                ClientThreading.Static.ExecuteTimed(this.CheckCacheForOldEntries, this.CheckOldEntriesIntervalMilliseconds);
                return;
            }

            // The cutoff is fixed on the calling thread before the sweep starts, e.g. at 100000 ms
            // with a 60000 ms timeout, entries last read before 40000 ms lose their strong
            // reference.
            var maxLastAccessTimeMs = ClientTime.ClientTimeRealAccurateMs - this.CacheTimeoutMs;
            this.checkCacheTask = ClientThreading.Static.ExecuteInBackground(
                () =>
                {
                    lock (this.cache)
                    {
                        foreach (var entry in this.cache.Values)
                        {
                            // Entries already detached are skipped. Detaching never removes an
                            // entry: the value stays reachable through the weak reference until
                            // collected, and a later read of Value reattaches it.
                            if (!entry.IsHardReferenceAttached)
                            {
                                continue;
                            }

                            if (entry.LastAccessTimeMs < maxLastAccessTimeMs)
                            {
                                entry.DetachHardReference();
                            }
                        }
                    }
                });

            // Scheduling on both paths keeps the sweep repeating every interval.
            ClientThreading.Static.ExecuteTimed(this.CheckCacheForOldEntries, this.CheckOldEntriesIntervalMilliseconds);
        }

        public void Clear()
        {
            // Pending creations are aborted before the cached values are disposed.
            this.CancelTasks();

            lock (this.cache)
            {
                foreach (var entry in this.cache.Values)
                {
                    // A failing disposal is logged so the remaining values are still disposed and
                    // the dictionary is still cleared; here disposal runs on the calling thread.
                    try
                    {
                        var value = entry.Value;
                        if (value == null)
                        {
                            continue;
                        }

                        this.disposeAction(value);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex, "Disposing error: ");
                    }
                }

                this.cache.Clear();
            }
        }

        /// <summary>
        /// Returns a cached value without ever creating one. The first locked pass returns a live
        /// value. The second pass looks the key up again and, if the entry is dead (disposed,
        /// collected or rejected on revival), disposes and removes it before returning null.
        /// </summary>
        public TValue FindCached(TKey key)
        {
            AsyncCacheEntry reference;
            TValue result;
            lock (this.cache)
            {
                reference = this.cache.Find(key);
                if (reference == null)
                {
                    return null;
                }

                result = reference.Value;
                if (result != null)
                {
                    return result;
                }
            }

            lock (this.cache)
            {
                reference = this.cache.Find(key);
                if (reference == null)
                {
                    return null;
                }

                result = reference.Value;
                if (result != null)
                {
                    return result;
                }

                reference.Dispose();
                this.cache.Remove(key);

                if (this.IsReportAboutCacheDeletion)
                {
                    Logger.Write($"{this.GetType()} cache entry deleted because it's dead (on find cached): {key}", LogSeverity.Warning);
                }

                return null;
            }
        }

        /// <summary>
        /// The first locked pass is a fast path for a live entry; the second repeats the lookup
        /// because the entry may have changed between the two locks.
        /// </summary>
        public TValue Get(TKey key)
        {
            AsyncCacheEntry reference;
            lock (this.cache)
            {
                if (this.cache.TryGetValue(key, out reference))
                {
                    var result = reference.Value;
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            bool isMainTask;
            Task<TValue> task;
            lock (this.cache)
            {
                if (this.cache.TryGetValue(key, out reference))
                {
                    var result = reference.Value;
                    if (result != null)
                    {
                        return result;
                    }

                    // A dead entry is purged here, which also frees the key for the Add calls
                    // below.
                    reference.Dispose();
                    this.cache.Remove(key);

                    if (this.IsReportAboutCacheDeletion)
                    {
                        Logger.Write($"{this.GetType()} cache entry deleted because it's dead (on get instance): {key}", LogSeverity.Warning);
                    }
                }

                // On the main thread the value is created synchronously while the lock is held.
                // The key is absent at this point, because a live entry has already returned and a
                // dead one was removed.
                var thread = ClientThreading.Current;
                if (thread.IsMainThread)
                {
                    var result = this.createFunc(key);
                    this.cache.Add(
                        key,
                        new AsyncCacheEntry(key, result, this.OnReattachHardReferenceEvent));
                    return result;
                }

                // Off the main thread, an existing task for the key is reused; only the thread
                // that finds none becomes the owner and registers a new task.
                this.activeTasks.TryGetValue(key, out task);

                isMainTask = (task == null);
                if (isMainTask)
                {
                    task = new Task<TValue>(
                        () =>
                        {
                            return this.createFunc(key);
                        },
                        false);
                    this.activeTasks.Add(key, task);
                }
            }

            if (!isMainTask)
            {
                // Non-owners block until the shared task yields its result.
                return task.Await();
            }

            // The owner runs the creation outside the lock, so a slow createFunc does not block
            // other users of the cache, and then reads its Result.
            task.DoInternal();

            var taskResult = task.Result;

            // While the value was being created, another caller (for example the main thread) may
            // have stored a live value for the key. That value is returned, and the freshly
            // created one is disposed on the main thread.
            lock (this.cache)
            {
                this.activeTasks.RemoveIfContains(key);

                if (this.cache.TryGetValue(key, out reference))
                {
                    var result = reference.Value;
                    if (result != null)
                    {
                        void DisposingAction()
                        {
                            try
                            {
                                this.disposeAction(taskResult);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogException(ex, "Disposing error");
                            }
                        }

                        if (ClientThreading.Current.IsMainThread)
                        {
                            DisposingAction();
                        }
                        else
                        {
                            ClientThreading.Current.ExecuteInMainThread(DisposingAction);
                        }

                        return result;
                    }

                    // A dead entry is removed before the new one is added so Add does not hit a
                    // duplicate key.
                    reference.Dispose();
                    this.cache.Remove(key);

                    if (this.IsReportAboutCacheDeletion)
                    {
                        Logger.Write($"{this.GetType()} cache entry deleted because it's dead: {key}", LogSeverity.Warning);
                    }
                }

                this.cache.Add(
                    key,
                    new AsyncCacheEntry(key, taskResult, this.OnReattachHardReferenceEvent));
            }

            return taskResult;
        }

        /// <summary>
        /// Only entries still holding a strong reference are listed; detached entries are left out
        /// even if their weak target is alive. Reading Value refreshes each listed entry's access
        /// time.
        /// </summary>
        public IList<TValue> GetAll()
        {
            lock (this.cache)
            {
                return this.cache.Values
                               .Where(reference => reference.IsHardReferenceAttached)
                               .Select(reference => reference.Value)
                               .Where(value => value != null)
                               .ToList();
            }
        }

        public void Remove(TKey key)
        {
            lock (this.cache)
            {
                if (!this.cache.TryGetValue(key, out var reference))
                {
                    return;
                }

                // The value is captured before Dispose, because Dispose clears the entry's
                // references.
                var value = reference.Value;

                reference.Dispose();
                this.cache.Remove(key);

                if (this.IsReportAboutCacheDeletion)
                {
                    Logger.Write($"{this.GetType()} cache entry deleted because of removal request: {key}", LogSeverity.Warning);
                }

                if (value == null)
                {
                    return;
                }

                void DisposingAction()
                {
                    try
                    {
                        this.disposeAction(value);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex, "Disposing error");
                    }
                }

                // Disposal runs at once on the main thread and is queued to the main thread
                // otherwise; errors are logged rather than thrown.
                if (ClientThreading.Current.IsMainThread)
                {
                    DisposingAction();
                }
                else
                {
                    ClientThreading.Current.ExecuteInMainThread(DisposingAction);
                }
            }
        }

        /// <summary>
        /// Revival check passed to every entry; it reads ValidateIsObjectAlive at call time.
        /// </summary>
        private bool OnReattachHardReferenceEvent(TValue value)
        {
            return (this.ValidateIsObjectAlive == null) || this.ValidateIsObjectAlive(value);
        }

        /// <summary>
        /// While the strong reference is set the value cannot be collected. After
        /// DetachHardReference only the weak reference remains, and the garbage collector may
        /// reclaim the value.
        /// </summary>
        private class AsyncCacheEntry : IDisposable
        {
            private TValue hardReference;

            private bool isDisposed;

            private Func<TValue, bool> reattachHardReferenceEvent;

            private WeakReference weakReference;

            public AsyncCacheEntry(TKey key, TValue reference, Func<TValue, bool> reattachHardReferenceEvent)
            {
                this.Key = key;
                this.hardReference = reference;
                this.weakReference = new WeakReference(reference);
                this.LastAccessTimeMs = ClientTime.ClientTimeRealAccurateMs;
                this.reattachHardReferenceEvent = reattachHardReferenceEvent;
            }

            public bool IsHardReferenceAttached => !ReferenceEquals(this.hardReference, null);

            public TKey Key { get; private set; }

            public double LastAccessTimeMs { get; private set; }

            public TValue Value
            {
                // Reads as null once disposed or collected. A detached but still reachable value
                // is reattached and must pass the revival check. Each successful read refreshes
                // LastAccessTimeMs, which keeps the entry above the sweep's cutoff.
                get
                {
                    if (this.isDisposed)
                    {
                        return null;
                    }

                    var result = this.hardReference;
                    if (result == null)
                    {
                        var weakValue = this.weakReference.Target;
                        result = weakValue as TValue;
                        if (result == null)
                        {
                            return null;
                        }

                        // The strong reference is restored before the check; if the check rejects
                        // the value, Dispose clears it again.
                        this.hardReference = result;

                        if (!this.reattachHardReferenceEvent(result))
                        {
                            this.Dispose();
                            return null;
                        }
                    }

                    this.LastAccessTimeMs = ClientTime.ClientTimeRealAccurateMs;
                    return this.hardReference;
                }
            }

            public void DetachHardReference()
            {
                this.hardReference = null;
            }

            /// <summary>
            /// Idempotent. Clearing every reference makes Value return null from then on. It never
            /// calls the cache's disposeAction; callers dispose the value separately.
            /// </summary>
            public void Dispose()
            {
                if (this.isDisposed)
                {
                    return;
                }

                this.isDisposed = true;
                this.reattachHardReferenceEvent = null;
                this.hardReference = null;
                this.weakReference = null;

                GC.SuppressFinalize(this);
            }
        }
    }
}
