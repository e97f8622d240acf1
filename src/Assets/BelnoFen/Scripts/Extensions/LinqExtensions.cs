/*
 * Provides an eager ForEach over any IEnumerable that runs an action on each item in enumeration
 * order.
 */
using System;
using System.Collections.Generic;

// ReSharper disable CheckNamespace

namespace Assets.BelnoFen.Scripts.Extensions
{
    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
        {
            // Both arguments are checked before enumeration starts, so a null throws before any
            // item is visited.
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            foreach (var item in list)
            {
                action(item);
            }
        }
    }
}
