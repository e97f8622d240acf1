namespace Assets.BelnoFen.GameEngine.Common.Utils
{
    using System.Collections.Generic;

    /// <summary>
    /// The objects pool helper. 
    /// </summary>
    /// <typeparam name="T">
    /// The object type to use in the pool.
    /// </typeparam>
    public static class ObjectsPool<T> where T : new()
    {
        /// <summary>
        /// Static fields exist once per type argument, so each T has its own stack, shared by every
        /// caller of that T.
        /// </summary>
        private static readonly Stack<T> Stack = new Stack<T>();

        /// <summary>
        /// Returns the pooled or a new object.
        /// </summary>
        public static T Pop()
        {
            var type = typeof(T);
            lock (type)
            {
                // When the stack is empty, value types get default(T) because it is non-null, and
                // reference types get new T() because their default is null.
                return Stack.Count > 0
                           ? Stack.Pop()
                           : default(T) != null
                                 ? default(T)
                                 : new T();
            }
        }

        /// <summary>
        /// Return the object to the pool.
        /// </summary>
        /// <param name="obj">
        /// The object to return to the pool.
        /// </param>
        public static void Push(T obj)
        {
            var type = typeof(T);
            lock (type)
            {
                Stack.Push(obj);
            }
        }
    }
}
