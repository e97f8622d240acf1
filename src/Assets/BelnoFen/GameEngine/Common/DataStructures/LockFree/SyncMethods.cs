using System.Threading;

namespace Assets.BelnoFen.GameEngine.Common.DataStructures.LockFree
{
    public static class SyncMethods
    {
        /// <summary>
        /// Compares the location with the comparand and, if they are the same reference, replaces it with the new value.
        /// </summary>
        /// <returns>True if the value was replaced.</returns>
        public static bool CAS<T>(ref T location, T comparand, T newValue)
            where T : class
        {
            // Casting to object compares references and skips any == overload on T. Success means
            // the old value was comparand itself.
            return (object)comparand == (object)Interlocked.CompareExchange(ref location, newValue, comparand);
        }
    }
}
