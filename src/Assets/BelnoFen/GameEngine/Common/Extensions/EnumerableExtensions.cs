namespace Assets.BelnoFen.GameEngine.Common.Extensions
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using Assets.BelnoFen.GameEngine.Common.DataStructures;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides extensions for IEnumerable interface instances.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Add element to enumerable if it's not already contains it.
        /// </summary>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <param name="element">Element to add.</param>
        /// <typeparam name="T">The element type of enumerable.</typeparam>
        /// <returns>True if element was added, false otherwise.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static bool AddIfNotContains<T>([NotNull] this IList<T> enumerable, T element)
        {
            // Contains is a linear scan, so each call is O(n) on a list.
            if (enumerable.Contains(element))
            {
                return false;
            }

            enumerable.Add(element);
            return true;
        }

        /// <summary>
        /// Adds or updates the value for specified key.
        /// </summary>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <param name="key">The collection key.</param>
        /// <param name="element">The collection element.</param>
        /// <typeparam name="T">The collection key type.</typeparam>
        /// <typeparam name="K">The collection element type.</typeparam>
        [PublicAPI]
        [DebuggerStepThrough]
        public static void AddOrUpdate<T, K>([NotNull] this IDictionary<T, K> enumerable, T key, K element)
        {
            // The indexer adds a missing key or replaces the existing value.
            enumerable[key] = element;
        }

        /// <summary>
        /// Splits items to batches by specified batch size.
        /// </summary>
        /// <param name="source">The collection instance with the method applied.</param>
        /// <param name="size">The batch size.</param>
        /// <typeparam name="TSource">The collection element type.</typeparam>
        /// <returns>Batches of items.</returns>
        [PublicAPI]
        public static IEnumerable<IEnumerable<TSource>> Batch<TSource>(
            [NotNull] this IEnumerable<TSource> source,
            int size)
        {
            // Each batch is passed through as a lazy sequence over its own array.
            return source.Batch(size, batched => batched);
        }

        /// <summary>
        /// Batch the items of the specified enumerable into chunks of the specified maximum size, processing each
        /// chunk as it is pulled.
        /// </summary>
        /// <typeparam name="TSource">Element type of the input enumerable.</typeparam>
        /// <typeparam name="TResult">Element type of the output enumerable.</typeparam>
        /// <param name="source">The <see cref="IEnumerable{TSource}"/> to batch. Must not be null.</param>
        /// <param name="size">The maximum size of each chunk. Must be strictly positive.</param>
        /// <param name="resultSelector">Selector to apply to each chunk immediately after it has been pulled and
        /// collected into an array. Must not be null.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> of arrays with up to the requested size.
        /// Each array is consumed before the next is pulled, but the collection is deferred until required.
        /// The chunks are returned in order of their contents in the input enumerable, and each chunk
        /// is yielded in the form returned by the result selector.</returns>
        [PublicAPI]
        [NotNull]
        public static IEnumerable<TResult> Batch<TSource, TResult>(
            [NotNull] this IEnumerable<TSource> source,
            int size,
            [NotNull] Func<IEnumerable<TSource>, TResult> resultSelector)
        {
            // Arguments are checked in this non-iterator wrapper, so bad input throws at the call
            // rather than on first enumeration.
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(size));
            }

            if (resultSelector is null)
            {
                throw new ArgumentNullException(nameof(resultSelector));
            }

            return BatchImpl(source, size, resultSelector);
        }

        /// <summary>
        /// Changes the size of the array so that all the data is preserved in the returned array.
        /// Note: this method always allocates new array.
        /// </summary>
        /// <param name="source">The array instance with the method applied.</param>
        /// <param name="newLength">The new length of the returned array.</param>
        /// <typeparam name="T">The type of the array elements</typeparam>
        /// <returns>Returns resized array.</returns>
        [PublicAPI]
        [NotNull]
        public static T[] ChangeSize<T>([NotNull] this T[] source, uint newLength)
        {
            // A shorter length truncates. A longer one leaves default values after the copied
            // elements.
            var newArray = new T[newLength];
            var oldLength = source.Length;
            var copyLength = Math.Min(oldLength, newLength);
            for (var index = 0; index < copyLength; index++)
            {
                newArray[index] = source[index];
            }

            return newArray;
        }

        /// <summary>
        /// Clears the collection if it's not already empty.
        /// </summary>
        /// <param name="list">The collection instance with the method applied.</param>
        /// <typeparam name="TKey">The type of the collection keys.</typeparam>
        /// <typeparam name="TValue">The type of the collection values.</typeparam>
        [PublicAPI]
        [DebuggerStepThrough]
        public static void ClearIfNotEmpty<TKey, TValue>([NotNull] this SortedList<TKey, TValue> list)
        {
            if (list.Count > 0)
            {
                list.Clear();
            }
        }

        /// <summary>
        /// Yields all values of this collection with the additional element added at the end.
        /// </summary>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <param name="include">The additional element to include at the end of the collection.</param>
        /// <typeparam name="T">The type of the collection element.</typeparam>
        /// <returns>The all values of this collection with the additional element added at the end.</returns>
        [PublicAPI]
        public static IEnumerable<T> ConcatOne<T>([NotNull] this IEnumerable<T> enumerable, T include)
        {
            // Deferred. The extra element is appended even if the collection already contains it.
            foreach (T item in enumerable)
            {
                yield return item;
            }

            yield return include;
        }

        /// <summary>
        /// Concat unique values from both collections.
        /// </summary>
        /// <typeparam name="T">The type of collection elements.</typeparam>
        /// <param name="thisEnumerable">The first collection.</param>
        /// <param name="secondEnumerable">The second collection.</param>
        /// <returns>A new collection with the unique values from both the first and the second collection.</returns>
        [PublicAPI]
        [NotNull]
        public static List<T> ConcatUnique<T>(
            [NotNull] this ICollection<T> thisEnumerable,
            [NotNull] ICollection<T> secondEnumerable)
        {
            // The first collection is kept as is, duplicates included. Except removes items
            // already in the first and duplicates within the second. For example [1,1,2] with
            // [2,3,3] gives [1,1,2,3].
            var result = new List<T>(thisEnumerable);
            result.AddRange(secondEnumerable.Except(thisEnumerable));
            return result;
        }

        /// <summary>
        /// Terminates this collection. The returned collection will not contain the element.
        /// </summary>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <param name="except">An element to exclude.</param>
        /// <typeparam name="T">The type of the collection element.</typeparam>
        /// <returns>
        /// Returns this collection as if there were no element, which to terminate.
        /// </returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static IEnumerable<T> ExceptOne<T>(
            [NotNull] this IEnumerable<T> enumerable,
            T except)
        {
            // Removes every element equal to the given one, not only the first. object.Equals also
            // handles nulls.
            return enumerable.Where(item => !object.Equals(item, except));
        }

        /// <summary>
        /// Calls an action on each element of this collection.
        /// </summary>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <param name="action">An action to apply on each element.</param>
        /// <typeparam name="T">The type of the collection element.</typeparam>
        /// <returns>This collection.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        [MustUseReturnValue]
        public static IEnumerable<T> ForEach<T>([NotNull] this IEnumerable<T> enumerable, [NotNull] Action<T> action)
        {
            // Runs immediately and returns the same source object. Enumerating a lazy source again
            // evaluates it again.
            foreach (T item in enumerable)
            {
                action(item);
            }

            return enumerable;
        }

        /// <summary>
        /// Calculates difference between two collections in added and removed items.
        /// </summary>
        /// <param name="arrayPrev">The previous collection.</param>
        /// <param name="arrayNext">The new collection.</param>
        /// <param name="arrayAddedItems">The items added in the new collection.</param>
        /// <param name="arrayRemovedItems">The items removed from the new collection.</param>
        /// <typeparam name="T">The type of collection elements.</typeparam>
        [PublicAPI]
        public static void GetDiff<T>(
            [NotNull] ICollection<T> arrayPrev,
            [NotNull] T[] arrayNext,
            out T[] arrayAddedItems,
            out T[] arrayRemovedItems)
        {
            // Set semantics collapse duplicates. prev [1,2] and next [2,3,3] give added [3] and
            // removed [1].
            arrayAddedItems = arrayNext.Except(arrayPrev).ToArray();
            arrayRemovedItems = arrayPrev.Except(arrayNext).ToArray();
        }

        /// <summary>
        /// Calculates difference between two collections in added, removed and updated items.
        /// </summary>
        /// <param name="arrayWas">The source collection.</param>
        /// <param name="arrayNow">The new collection.</param>
        /// <param name="arrayAddedItems">The items added in the new collection.</param>
        /// <param name="arrayRemovedItems">The items removed from the new collection.</param>
        /// <param name="arrayUpdatedItems">The items, which exists in both old and new collections.</param>
        /// <param name="comparer">The element comparer to use.</param>
        /// <typeparam name="T">The type of collection elements.</typeparam>
        [PublicAPI]
        public static void GetDiff<T>(
            [NotNull] T[] arrayWas,
            [NotNull] T[] arrayNow,
            [CanBeNull] out T[] arrayAddedItems,
            [CanBeNull] out T[] arrayRemovedItems,
            out T[] arrayUpdatedItems,
            IEqualityComparer<T> comparer)
        {
            // Updated items are those present in both arrays, in arrayNow's order and taken from
            // arrayNow.
            arrayAddedItems = arrayNow.Except(arrayWas, comparer).ToArray();
            arrayRemovedItems = arrayWas.Except(arrayNow, comparer).ToArray();
            arrayUpdatedItems = arrayNow.Intersect(arrayWas, comparer).ToArray();
        }

        /// <summary>
        /// Calculates difference between two collection and formats the result with "+" and "-" characters to a string.
        /// </summary>
        /// <param name="arrayFrom">The source collection.</param>
        /// <param name="arrayTo">The new collection.</param>
        /// <typeparam name="T">The type of item in the collections.</typeparam>
        /// <returns>The formatted difference.</returns>
        [PublicAPI]
        public static string GetDiffText<T>([NotNull] T[] arrayFrom, [NotNull] T[] arrayTo)
        {
            // Added items are listed before removed ones, each on a new line, so a non-empty
            // result starts with a newline.
            var text = new StringBuilder();
            foreach (var newItem in arrayTo.Except(arrayFrom))
            {
                text.Append(Environment.NewLine);
                text.Append("+ ").Append(newItem);
            }

            foreach (var newItem in arrayFrom.Except(arrayTo))
            {
                text.Append(Environment.NewLine);
                text.Append("- ").Append(newItem);
            }

            return text.ToString();
        }

        /// <summary>
        /// Join a collection to a string with specified separator.
        /// </summary>
        /// <remarks>Use extension method signature only to override the parameter name if it differs from default.
        /// </remarks>
        [PublicAPI]
        [DebuggerStepThrough]
        public static string GetJoinedString<T>([NotNull] this IEnumerable<T> enumerable, string separator = ", ")
        {
            var builder = new StringBuilder();
            foreach (var t in enumerable)
            {
                builder.Append(t);
                builder.Append(separator);
            }

            // Drops the trailing separator: [1,2] builds "1, 2, " and becomes "1, 2". For an empty
            // input the builder is shorter than the separator, so nothing is removed.
            var separatorLength = separator.Length;
            if (builder.Length >= separatorLength)
            {
                builder.Remove(builder.Length - separatorLength, separatorLength);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Determines if the collections have at least one coincidence in elements.
        /// </summary>
        /// <typeparam name="T">The collection elements type.</typeparam>
        /// <param name="thisEnumerable">The first collection.</param>
        /// <param name="secondEnumerable">The second collection.</param>
        /// <returns>True if collections have at least one coincidence, false otherwise.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static bool IsIntersectsWith<T>([NotNull] this IList<T> thisEnumerable, [NotNull] IList<T> secondEnumerable)
        {
            // Pairwise comparison, O(n·m), without hashing or allocation.
            for (var i = 0; i < thisEnumerable.Count; i++)
            {
                var item = thisEnumerable[i];
                for (var j = 0; j < secondEnumerable.Count; j++)
                {
                    var itemOther = secondEnumerable[j];
                    if (object.Equals(item, itemOther))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Join a collection of strings to a single string with specified separator.
        /// </summary>
        /// <remarks>Use extension method signature only to override the parameter name if it differs from default.
        /// </remarks>
        [PublicAPI]
        [DebuggerStepThrough]
        public static string JoinStrings([NotNull] this string[] enumerable, string separator = ", ")
        {
            return string.Join(separator, enumerable);
        }

        /// <summary>
        /// Finds the maximum value in the collection.
        /// </summary>
        /// <typeparam name="T">The collection element type.</typeparam>
        /// <typeparam name="TValue">The value type to search maximum from.</typeparam>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <param name="valueFunc">The function to get the value for the comparison from the collection element.
        /// </param>
        /// <returns>The maximum value.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        [NotNull]
        public static T Maximum<T, TValue>(
            [NotNull] this IEnumerable<T> enumerable,
            [NotNull] Func<T, TValue> valueFunc)
            where TValue : IComparable<TValue>
        {
            // Sorts the whole sequence, O(n log n). First throws on an empty collection. On ties
            // the stable sort returns the earliest element in source order.
            return enumerable.OrderByDescending(valueFunc).First();
        }

        /// <summary>
        /// Finds the maximum value in the collection or null if there're no elements in the collection.
        /// </summary>
        /// <typeparam name="T">The collection element type.</typeparam>
        /// <typeparam name="TValue">The value type to search maximum from.</typeparam>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <param name="valueFunc">The function to get the value for the comparison from the collection element.
        /// </param>
        /// <returns>The maximum value.</returns>
        [PublicAPI]
        [CanBeNull]
        public static T MaximumOrDefault<T, TValue>(
            [NotNull] this IEnumerable<T> enumerable,
            [NotNull] Func<T, TValue> valueFunc)
            where TValue : IComparable<TValue>
        {
            // Returns default(T) for an empty collection.
            return enumerable.OrderByDescending(valueFunc).FirstOrDefault();
        }

        /// <summary>
        /// Finds the minimum value in the collection.
        /// </summary>
        /// <typeparam name="T">The collection element type.</typeparam>
        /// <typeparam name="TValue">The value type to search minimum from.</typeparam>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <param name="valueFunc">The function to get the value for the comparison from the collection element.
        /// </param>
        /// <returns>The minimum value.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        [NotNull]
        public static T Minimum<T, TValue>(
            [NotNull] this IEnumerable<T> enumerable,
            [NotNull] Func<T, TValue> valueFunc)
            where TValue : IComparable<TValue>
        {
            // Same cost and tie rule as Maximum. Throws on an empty collection.
            return enumerable.OrderBy(valueFunc).First();
        }

        /// <summary>
        /// Finds the minimum value in the collection or null if there're no elements in the collection.
        /// </summary>
        /// <typeparam name="T">The collection element type.</typeparam>
        /// <typeparam name="TValue">The value type to search minimum from.</typeparam>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <param name="valueFunc">The function to get the value for the comparison from the collection element.
        /// </param>
        /// <returns>The minimum value.</returns>
        [PublicAPI]
        [CanBeNull]
        public static T MinimumOrDefault<T, TValue>(
            [NotNull] this IEnumerable<T> enumerable,
            [NotNull] Func<T, TValue> valueFunc)
            where TValue : IComparable<TValue>
        {
            return enumerable.OrderBy(valueFunc).FirstOrDefault();
        }

        /// <summary>
        /// Removes elements from a collection which match the specified condition.
        /// </summary>
        /// <param name="list">The collection instance with the method applied.</param>
        /// <param name="needRemoveFunc">The condition to apply on collection elements to determine return value.</param>
        /// <typeparam name="T">The collection element type.</typeparam>
        /// <returns>The collection itself.</returns>
        public static IList<T> ProcessAndRemove<T>(IList<T> list, Func<T, bool> needRemoveFunc)
        {
            // Matches are collected first because removing from a list while enumerating it with
            // foreach throws. The extra list is only allocated when something matches.
            IList<T> toRemove = null;
            foreach (var item in list)
            {
                if (!needRemoveFunc(item))
                {
                    continue;
                }

                if (toRemove is null)
                {
                    toRemove = new List<T> { item };
                }
                else
                {
                    toRemove.Add(item);
                }
            }

            if (toRemove is null)
            {
                return list;
            }

            foreach (var item in toRemove)
            {
                // Remove deletes the first equal occurrence, so each collected duplicate removes
                // one copy.
                list.Remove(item);
            }

            return list;
        }

        /// <summary>
        /// Removes elements from a dictionary which don't match the specified condition.
        /// </summary>
        /// <typeparam name="TKey">The type of dictionary keys.</typeparam>
        /// <typeparam name="TValue">The type of dictionary values.</typeparam>
        /// <param name="dict">The dictionary instance with the method applied.</param>
        /// <param name="func">The condition to apply on dictionary elements to determine return value.</param>
        /// <returns>The dictionary itself.</returns>
        public static IDictionary<TKey, TValue> ProcessAndRemove<TKey, TValue>(
            IDictionary<TKey, TValue> dict,
            Func<KeyValuePair<TKey, TValue>, bool> func)
        {
            // Opposite sense to the list overload: entries for which func returns true are kept.
            // Keys are collected first, since a dictionary cannot be modified during enumeration.
            IList<TKey> toRemove = null;
            foreach (var item in dict)
            {
                if (func(item))
                {
                    continue;
                }

                if (toRemove is null)
                {
                    toRemove = new List<TKey> { item.Key };
                }
                else
                {
                    toRemove.Add(item.Key);
                }
            }

            if (toRemove is null)
            {
                return dict;
            }

            foreach (var item in toRemove)
            {
                dict.Remove(item);
            }

            return dict;
        }

        /// <summary>
        /// Process all list items that match the specified condition with the action, and then remove them.
        /// This is optimized version which should be used for list types which have O(1) for index access operator.
        /// </summary>
        /// <param name="thisList">The list instance with the method applied.</param>
        /// <param name="keyConditionCheckFunc">Condition to filter a key for which to call the action.</param>
        /// <param name="valueProcessAction">Action to call on every value, matched against condition.</param>
        /// <typeparam name="T">The type of the list element.</typeparam>
        [PublicAPI]
        [DebuggerStepThrough]
        public static void ProcessAndRemove<T>(
            [NotNull] this IList<T> thisList,
            [NotNull] Func<T, bool> keyConditionCheckFunc,
            [NotNull] Action<T> valueProcessAction)
        {
            IList<int> indicesToRemove = null;

            var count = thisList.Count;
            // Scanning from the end stores indices in descending order. Removing higher indices
            // first keeps the lower stored indices valid.
            for (var index = count - 1; index >= 0; index--)
            {
                if (!keyConditionCheckFunc(thisList[index]))
                {
                    continue;
                }

                if (indicesToRemove is null)
                {
                    // Initial capacity is a guess of half the list.
                    indicesToRemove = new List<int>(count / 2) { index };
                }
                else
                {
                    indicesToRemove.Add(index);
                }
            }

            if (indicesToRemove is null)
            {
                return;
            }

            // Each matched item is processed and then removed, in order from the end of the list
            // back to the front.
            foreach (var index in indicesToRemove)
            {
                valueProcessAction(thisList[index]);
                thisList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the element if dictionary contains it.
        /// </summary>
        /// <param name="dictionary">The dictionary instance with the method applied.</param>
        /// <param name="key">The dictionary key to use.</param>
        /// <param name="element">The element to remove.</param>
        /// <typeparam name="T">The type of dictionary keys.</typeparam>
        /// <typeparam name="K">The type of dictionary elements.</typeparam>
        [PublicAPI]
        [DebuggerStepThrough]
        public static void RemoveIfContains<T, K>(
            [NotNull] this IDictionary<T, K> dictionary,
            T key,
            K element)
        {
            // Removes the key only when its stored value equals the given element.
            if (dictionary.TryGetValue(key, out var dictionaryValue) && object.Equals(dictionaryValue, element))
            {
                dictionary.Remove(key);
            }
        }

        /// <summary>
        /// Removes value with the specified key if the dictionary contains the key.
        /// </summary>
        /// <param name="dictionary">The dictionary instance with the method applied.</param>
        /// <param name="key">The key to use.</param>
        /// <typeparam name="T">The type of dictionary keys.</typeparam>
        /// <typeparam name="K">The type of dictionary elements.</typeparam>
        [PublicAPI]
        [DebuggerStepThrough]
        public static void RemoveIfContains<T, K>(
            [NotNull] this IDictionary<T, K> dictionary,
            T key)
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary.Remove(key);
            }
        }

        /// <summary>
        /// Removes the element if collection contains it.
        /// </summary>
        /// <param name="list">The collection instance with the method applied.</param>
        /// <param name="element">The element to remove.</param>
        /// <typeparam name="T">The type of the collection element.</typeparam>
        /// <returns>True if element was removed, false otherwise.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static bool RemoveIfContains<T>([NotNull] this IList<T> list, T element)
        {
            // Contains and Remove each scan the list.
            if (list.Contains(element))
            {
                list.Remove(element);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes a random value from the specified collection.
        /// </summary>
        /// <typeparam name="T">The type of enumerable elements.</typeparam>
        /// <param name="list">The collection instance with the method applied.</param>
        /// <returns>A random value from the collection.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static T TakeByRandom<T>([NotNull] this IList<T> list)
        {
            var count = list.Count();
            if (count == 0)
            {
                return default;
            }

            var index = Utils.Random.Next(count);
            return list[index];
        }

        /// <summary>
        /// Takes a random value from the specified collection.
        /// </summary>
        /// <typeparam name="T">The type of enumerable elements.</typeparam>
        /// <param name="list">The collection instance with the method applied.</param>
        /// <param name="randomValueFromZeroToOne">The random value (0-1).</param>
        /// <returns>A random value from the collection.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static T TakeByRandom<T>([NotNull] this IList<T> list, float randomValueFromZeroToOne)
        {
            var count = list.Count();
            if (count == 0)
            {
                return default;
            }

            // Maps 0..1 linearly onto the indices: with 5 items, 0.6 gives round(2.4) = 2.
            // Math.Round rounds halves to even, so with 2 items 0.5 gives 0. Inputs outside 0..1
            // produce an out-of-range index.
            var index = (int)Math.Round(randomValueFromZeroToOne * (count - 1));
            return list[index];
        }

        /// <summary>
        /// Takes a random value from the specified collection.
        /// </summary>
        /// <typeparam name="T">The type of enumerable elements.</typeparam>
        /// <param name="enumerable">The collection instance with the method applied.</param>
        /// <returns>A random value from the collection.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static T TakeByRandom<T>([NotNull] this IEnumerable<T> enumerable)
        {
            // Count and ElementAt each enumerate the source. A lazy source is evaluated again and
            // must yield the same sequence both times.
            var count = enumerable.Count();
            if (count == 0)
            {
                return default;
            }

            if (count == 1)
            {
                return enumerable.First();
            }

            var index = Utils.Random.Next(count);
            return enumerable.ElementAt(index);
        }

        /// <summary>
        /// Gets the value at position 0 of a collection or the default value for the
        /// elements of the sequence if the index is out of range.
        /// </summary>
        /// <typeparam name="T">The type of enumerable elements.</typeparam>
        /// <param name="collection">The collection instance with the method applied.</param>
        /// <returns>First or default element of a sequence.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static T UnityFirstOrDefault<T>([NotNull] this IList<T> collection)
        {
            return collection.Count > 0
                       ? collection[0]
                       : default;
        }

        /// <summary>
        /// Gets the value at position 0 of a collection which satisfies the specified condition
        /// or the default value for the elements of the sequence if the index is out of range.
        /// </summary>
        /// <typeparam name="T">The type of enumerable elements.</typeparam>
        /// <param name="collection">The collection instance with the method applied.</param>
        /// <param name="whereFunc">The function to check element against the condition.</param>
        /// <returns>First or default element of a sequence which satisfies the condition.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static T UnityFirstOrDefault<T>(
            [NotNull] this IList<T> collection,
            [NotNull] Func<T, bool> whereFunc)
        {
            var count = collection.Count;
            for (var i = 0; i < count; i++)
            {
                var element = collection[i];
                if (whereFunc(element))
                {
                    return element;
                }
            }

            return default;
        }

        /// <summary>
        /// Gets the value at last position of a collection or the default value for the
        /// elements of the sequence if the index is out of range.
        /// </summary>
        /// <typeparam name="T">The type of enumerable elements.</typeparam>
        /// <param name="collection">The collection instance with the method applied.</param>
        /// <returns>Last or default element of a sequence.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static T UnityLastOrDefault<T>([NotNull] this IList<T> collection)
        {
            var count = collection.Count;
            return count > 0
                       ? collection[count - 1]
                       : default;
        }

        /// <summary>
        /// Gets the value at last position of a collection which satisfies the specified condition
        /// or the default value for the elements of the sequence if the index is out of range.
        /// </summary>
        /// <typeparam name="T">The type of enumerable elements.</typeparam>
        /// <param name="collection">The collection instance with the method applied.</param>
        /// <param name="whereFunc">The function to check element against the condition.</param>
        /// <returns>Last or default element of a sequence which satisfies the condition.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static T UnityLastOrDefault<T>(
            [NotNull] this IList<T> collection,
            [NotNull] Func<T, bool> whereFunc)
        {
            var count = collection.Count;
            // Scans from the end, so the last matching element is returned.
            for (var i = count - 1; i >= 0; i--)
            {
                var element = collection[i];
                if (whereFunc(element))
                {
                    return element;
                }
            }

            return default;
        }

        private static IEnumerable<TResult> BatchImpl<TSource, TResult>(
            [NotNull] this IEnumerable<TSource> source,
            int size,
            [NotNull] Func<IEnumerable<TSource>, TResult> resultSelector)
        {
            // The bucket is allocated only when an item arrives, so an empty source or one ending
            // exactly on a batch boundary allocates nothing extra.
            TSource[] bucket = null;
            var count = 0;

            foreach (var item in source)
            {
                if (bucket is null)
                {
                    bucket = new TSource[size];
                }

                bucket[count++] = item;

                // The bucket is full so time to emit it and start a new one.
                if (count != size)
                {
                    continue;
                }

                // The emitted sequence reads this array lazily. A fresh array is started for the
                // next batch, so the emitted batch is not overwritten.
                yield return resultSelector(bucket.Select(x => x));
                bucket = null;
                count = 0;
            }

            // Return the last bucket with all remaining elements
            if ((bucket != null) && (count > 0))
            {
                // Take trims the unused tail of the last bucket. For example 7 items in batches of
                // 3 give sizes 3, 3 and 1.
                yield return resultSelector(bucket.Take(count));
            }
        }

        /// <summary>
        /// Sorts elements of the collection in random order.
        /// </summary>
        /// <typeparam name="T">The type of collection elements.</typeparam>
        /// <param name="list">The collection instance with the method applied.</param>
        [PublicAPI]
        public static void Shuffle<T>(this IList<T> list)
        {
            // Fisher–Yates from the end. Each position n is swapped with an index drawn by
            // rng.Next(n + 1), and a list of 0 or 1 items is left unchanged.
            var rng = Utils.Random.Instance;
            var n = list.Count;
            while (n > 1)
            {
                n--;
                var k = rng.Next(n + 1);
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
