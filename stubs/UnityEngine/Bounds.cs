// Stand-in for UnityEngine.Bounds, written for this project (Dinocide scripts on .NET); not Unity's code.
// An axis-aligned box given by its center and its size.
using System;

namespace UnityEngine
{
    public struct Bounds : IEquatable<Bounds>
    {
        private Vector3 centerValue;

        private Vector3 sizeValue;

        /// <summary>
        /// This constructor is internal, while Unity's Bounds(center, size) constructor is public.
        /// </summary>
        internal Bounds(Vector3 center, Vector3 size)
        {
            this.centerValue = center;
            this.sizeValue = size;
        }

        public Vector3 center
        {
            get { return this.centerValue; }
            set { this.centerValue = value; }
        }

        public Vector3 size
        {
            get { return this.sizeValue; }
            set { this.sizeValue = value; }
        }

        public Vector3 min
        {
            get { return this.centerValue - (this.sizeValue * 0.5f); }
        }

        public Vector3 max
        {
            get { return this.centerValue + (this.sizeValue * 0.5f); }
        }

        public bool Equals(Bounds other)
        {
            return this.centerValue.Equals(other.centerValue) && this.sizeValue.Equals(other.sizeValue);
        }

        public override bool Equals(object obj)
        {
            return obj is Bounds other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(this.centerValue, this.sizeValue);
        }
    }
}
