/*
 * Fixed-size ring buffer: Add writes at a wrapping position and overwrites the oldest entry once
 * full, while Count grows only up to Capacity. Means are taken over the first Count slots of the
 * array, which after wrap-around are all slots, in storage order rather than insertion order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.BelnoFen.GameEngine.Common.DataStructures
{
    public class CycledArrayStorage<T>
    {
        public readonly T[] Array;

        public readonly int Capacity;

        private readonly T[] empty = new T[0];

        private int addPosition;

        public CycledArrayStorage(uint length)
        {
            if (length == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(length), "Length must be > 0");
            }

            var lengthInt = (int)length;
            this.Capacity = lengthInt;
            this.Array = new T[lengthInt];

            this.addPosition = 0;
        }

        public int Count { get; set; }

        public IEnumerable<T> CurrentEntries => this.Array.Take(this.Count);

        public void Add(T value)
        {
            // Example with capacity 3: adding a, b, c, d leaves [d, b, c], the next write position
            // at 1 and Count at 3.
            this.Array[this.addPosition++] = value;
            if (this.addPosition == this.Capacity)
            {
                this.addPosition = 0;
            }

            if (this.Count < this.Capacity)
            {
                this.Count++;
            }
        }

        public double CalcMean(Func<T, int> valueSelectFunc)
        {
            var count = this.Count;
            if (count == 0)
            {
                // avoid error
                return 0;
            }

            // The int sum is cast before dividing, so values 1 and 2 give 1.5 rather than 1.
            return (double)this.CurrentEntries.Sum(valueSelectFunc) / count;
        }

        public double CalcMean(Func<T, double> valueSelectFunc)
        {
            var count = this.Count;
            if (count == 0)
            {
                // avoid error
                return 0;
            }

            return this.CurrentEntries.Sum(valueSelectFunc) / this.Count;
        }

        public void Clear()
        {
            System.Array.Clear(this.Array, 0, this.Capacity);
            this.addPosition = 0;
            this.Count = 0;
        }

        /// <summary>
        /// Returns the backing array itself, including slots never written, which hold default(T).
        /// </summary>
        public static implicit operator T[](CycledArrayStorage<T> storage)
        {
            return storage.Array;
        }
    }
}
