/*
 * Keeps at most Capacity key-value pairs in a FastSortedList; updating an existing key never
 * evicts, while adding a new key when full first removes the entry at index 0.
 */
using System;

namespace Assets.BelnoFen.GameEngine.Common.DataStructures
{
    public class CycledSortedArrayStorage<TKey, TValue>
    {
        public readonly int Capacity;

        public readonly FastSortedList<TKey, TValue> SortedList;

        public CycledSortedArrayStorage(uint length)
        {
            if (length == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(length), "Length must be > 0");
            }

            var lengthInt = (int)length;

            this.Count = 0;
            this.Capacity = lengthInt;
            this.SortedList = new FastSortedList<TKey, TValue>(lengthInt);
        }

        public int Count { get; set; }

        public void Add(TKey key, TValue value)
        {
            if (this.SortedList.ContainsKey(key))
            {
                this.SortedList[key] = value;
                return;
            }

            // Count moves only when a new key is added, so it reaches Capacity and stays there
            // while each further new key evicts one entry.
            if (this.Count < this.Capacity)
            {
                this.Count++;
            }
            else
            {
                this.SortedList.RemoveAt(0);
            }

            this.SortedList[key] = value;
        }

        public void Clear()
        {
            this.SortedList.Clear();
            this.Count = 0;
        }

        public bool Contains(TKey key)
        {
            return this.SortedList.ContainsKey(key);
        }
    }
}
