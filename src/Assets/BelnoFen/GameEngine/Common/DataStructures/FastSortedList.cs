/*
 * Keeps key-value pairs in two parallel arrays sorted by key, so lookup is a binary search with
 * the default comparer over the first Count slots. The indexer's setter either overwrites a found
 * key's value or inserts at the position the search reports, shifting later pairs right; RemoveAt
 * shifts them left. Keys stay unique and ascending, and both arrays always have the same length.
 */
namespace Assets.BelnoFen.GameEngine.Common.DataStructures
{
    using System;
    using System.Collections.Generic;

    public class FastSortedList<TKey, TValue>
    {
        private TKey[] keys;

        private TValue[] values;

        public FastSortedList(int capacity)
        {
            this.keys = new TKey[capacity];
            this.values = new TValue[capacity];
        }

        public int Count { get; private set; }

        public TValue this[TKey key]
        {
            set
            {
                // A miss returns the complement of the insert position: for keys 2, 5, 9, setting
                // 7 gives ~2, so 7 goes in at index 2 and 9 moves to index 3.
                var index = this.IndexOfKey(key);
                if (index >= 0)
                {
                    this.values[index] = value;
                    return;
                }

                this.Insert(~index, key, value);
            }
        }

        public void Clear()
        {
            // Only the used slots are cleared, dropping references held by the old pairs.
            Array.Clear(this.keys, 0, this.Count);
            Array.Clear(this.values, 0, this.Count);
            this.Count = 0;
        }

        public bool ContainsKey(TKey key)
        {
            return this.IndexOfKey(key) >= 0;
        }

        public void RemoveAt(int index)
        {
            // After removing index 0 of three pairs, Count is 2 and two pairs move down one; the
            // freed last slot is then reset to default.
            this.Count--;
            if (index < this.Count)
            {
                Array.Copy(this.keys, index + 1, this.keys, index, this.Count - index);
                Array.Copy(this.values, index + 1, this.values, index, this.Count - index);
            }

            this.keys[this.Count] = default(TKey);
            this.values[this.Count] = default(TValue);
        }

        private int IndexOfKey(TKey key)
        {
            return Array.BinarySearch(this.keys, 0, this.Count, key, Comparer<TKey>.Default);
        }

        private void Insert(int index, TKey key, TValue value)
        {
            if (this.Count == this.keys.Length)
            {
                // A zero capacity grows to 4, any other doubles: 4, 8, 16.
                var newCapacity = this.keys.Length == 0 ? 4 : this.keys.Length * 2;
                Array.Resize(ref this.keys, newCapacity);
                Array.Resize(ref this.values, newCapacity);
            }

            if (index < this.Count)
            {
                Array.Copy(this.keys, index, this.keys, index + 1, this.Count - index);
                Array.Copy(this.values, index, this.values, index + 1, this.Count - index);
            }

            this.keys[index] = key;
            this.values[index] = value;
            this.Count++;
        }
    }
}
