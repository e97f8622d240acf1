namespace Assets.BelnoFen.GameEngine.Common.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides extensions for Dictionary instances.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Add the value if a value for the specified key is not defined.
        /// </summary>
        /// <param name="thisDict">The dictionary instance with the method applied.</param>
        /// <param name="key">The key to add.</param>
        /// <param name="value">The value to add.</param>
        /// <typeparam name="TKey">The type of the keys in this and additional dictionaries.</typeparam>
        /// <typeparam name="TValue">The type of the values in this and additional dictionaries.</typeparam>
        [PublicAPI]
        [DebuggerStepThrough]
        public static void AddMissed<TKey, TValue>([NotNull] this IDictionary<TKey, TValue> thisDict, TKey key, TValue value)
        {
            // A key that is already present keeps its value, because Add would throw on a
            // duplicate key.
            if (thisDict.ContainsKey(key))
            {
                return;
            }

            thisDict.Add(key, value);
        }

        /// <summary>
        /// Add the values which are not defined in this dictionary.
        /// </summary>
        /// <param name="thisDict">The dictionary instance with the method applied.</param>
        /// <param name="otherDict">The dictionary to use to add values.</param>
        /// <typeparam name="TKey">The type of the keys in this and additional dictionaries.</typeparam>
        /// <typeparam name="TValue">The type of the values in this and additional dictionaries.</typeparam>
        [PublicAPI]
        public static void AddMissed<TKey, TValue>(
            [NotNull] this IDictionary<TKey, TValue> thisDict,
            [NotNull] Dictionary<TKey, TValue> otherDict)
        {
            // Keys already in thisDict always keep their own values. Passing the same dictionary
            // twice writes nothing.
            foreach (var pair in otherDict)
            {
                if (!thisDict.ContainsKey(pair.Key))
                {
                    thisDict[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>
        /// Find the value for the specified key.
        /// </summary>
        /// <param name="thisDict">The dictionary instance with the method applied.</param>
        /// <param name="key">The key to search the value of.</param>
        /// <typeparam name="TKey">The type of the key</typeparam>
        /// <typeparam name="TValue">The type of the value</typeparam>
        /// <returns>The value for the key if there's such a key. default(TValue) otherwise.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static TValue Find<TKey, TValue>([NotNull] this IDictionary<TKey, TValue> thisDict, TKey key)
        {
            // A missing key and a stored default value both return default, so callers cannot tell
            // them apart.
            return thisDict.TryGetValue(key, out var result)
                       ? result
                       : default;
        }

        /// <summary>
        /// Process all dictionary keys that match the specified condition with the action, and then remove them
        /// </summary>
        /// <param name="thisDict">The dictionary instance with the method applied.</param>
        /// <param name="keyConditionCheckFunc">Condition to filter a key for which to call the action.</param>
        /// <param name="valueProcessAction">Action to call on every value, matched against condition.</param>
        /// <typeparam name="TKey">The type of the key</typeparam>
        /// <typeparam name="TValue">The type of the value</typeparam>
        [PublicAPI]
        public static void ProcessAndRemove<TKey, TValue>(
            [NotNull] this IDictionary<TKey, TValue> thisDict,
            [NotNull] Func<TKey, bool> keyConditionCheckFunc,
            [NotNull] Action<TValue> valueProcessAction)
        {
            // This stays null when nothing matches, so the no-match path allocates no list.
            IList<TKey> keysToRemove = null;

            // Keys are collected first and removed afterwards, because changing the dictionary
            // while enumerating it can invalidate the enumerator.
            foreach (var key in thisDict.Keys)
            {
                if (!keyConditionCheckFunc(key))
                {
                    continue;
                }

                if (keysToRemove is null)
                {
                    // The capacity guesses that half the entries match. For example, 10 entries
                    // reserve 5 slots, and the list grows if more match.
                    keysToRemove = new List<TKey>(thisDict.Count / 2) { key };
                }
                else
                {
                    keysToRemove.Add(key);
                }
            }

            if (keysToRemove is null)
            {
                return;
            }

            // The action runs before each removal, so it can still read the entry. If it throws,
            // that key and all later keys stay in the dictionary.
            foreach (var key in keysToRemove)
            {
                valueProcessAction(thisDict[key]);
                thisDict.Remove(key);
            }
        }

        /// <summary>
        /// Process all dictionary values that match the specified condition with the action, and then remove their
        /// corresponding keys.
        /// </summary>
        /// <param name="thisDict">The dictionary instance with the method applied.</param>
        /// <param name="keyConditionCheckFunc">Condition to filter a value for which to call the action.</param>
        /// <param name="valueProcessAction">Action to call on every value, matched against condition.</param>
        /// <typeparam name="TKey">The type of the key</typeparam>
        /// <typeparam name="TValue">The type of the value</typeparam>
        [PublicAPI]
        public static void ProcessAndRemoveByValue<TKey, TValue>(
            [NotNull] this IDictionary<TKey, TValue> thisDict,
            [NotNull] Func<TValue, bool> keyConditionCheckFunc,
            [NotNull] Action<TValue> valueProcessAction)
        {
            IList<TKey> keysToRemove = null;

            // Unlike ProcessAndRemove, the action runs during enumeration, so it must not add or
            // remove entries in thisDict. If it throws, no key has been removed yet.
            foreach (var pair in thisDict)
            {
                var value = pair.Value;

                if (!keyConditionCheckFunc(value))
                {
                    continue;
                }

                valueProcessAction(value);

                if (keysToRemove is null)
                {
                    keysToRemove = new List<TKey>(thisDict.Count / 2) { pair.Key };
                }
                else
                {
                    keysToRemove.Add(pair.Key);
                }
            }

            if (keysToRemove is null)
            {
                return;
            }

            foreach (var key in keysToRemove)
            {
                thisDict.Remove(key);
            }
        }

        /// <summary>
        /// Remove all dictionary entries which values match the specified condition.
        /// </summary>
        /// <param name="thisDict">The dictionary instance with the method applied.</param>
        /// <param name="keyConditionCheckFunc">Condition to filter a value which should be removed.</param>
        /// <typeparam name="TKey">The type of the key</typeparam>
        /// <typeparam name="TValue">The type of the value</typeparam>
        [PublicAPI]
        public static void RemoveAllByValue<TKey, TValue>(
            [NotNull] this IDictionary<TKey, TValue> thisDict,
            [NotNull] Func<TValue, bool> keyConditionCheckFunc)
        {
            IList<TKey> keysToRemove = null;

            // Matching keys are only collected here. Removal waits until enumeration has finished.
            foreach (var pair in thisDict)
            {
                var value = pair.Value;
                if (!keyConditionCheckFunc(value))
                {
                    continue;
                }

                if (keysToRemove is null)
                {
                    keysToRemove = new List<TKey>(thisDict.Count / 2) { pair.Key };
                }
                else
                {
                    keysToRemove.Add(pair.Key);
                }
            }

            if (keysToRemove is null)
            {
                return;
            }

            foreach (var key in keysToRemove)
            {
                thisDict.Remove(key);
            }
        }
    }
}
