// Stand-in for UnityEngine.Rect, written for this project (Dinocide scripts on .NET); not Unity's code.
// A rectangle given by its corner (x, y) and its size. As in Unity, yMin is y and yMax is y + height.
using System;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        private float xValue;

        private float yValue;

        private float widthValue;

        private float heightValue;

        public Rect(float x, float y, float width, float height)
        {
            this.xValue = x;
            this.yValue = y;
            this.widthValue = width;
            this.heightValue = height;
        }

        public Rect(Vector2 position, Vector2 size)
            : this(position.x, position.y, size.x, size.y)
        {
        }

        /// <summary>
        /// Internal in this stub, as are y and width; Unity's Rect makes x, y and width public.
        /// </summary>
        internal float x
        {
            get { return this.xValue; }
            set { this.xValue = value; }
        }

        internal float y
        {
            get { return this.yValue; }
            set { this.yValue = value; }
        }

        internal float width
        {
            get { return this.widthValue; }
            set { this.widthValue = value; }
        }

        public float height
        {
            get { return this.heightValue; }
            set { this.heightValue = value; }
        }

        public Vector2 size
        {
            get { return new Vector2(this.widthValue, this.heightValue); }
        }

        /// <summary>
        /// yMin and yMax are read-only here; in Unity, their setters move one edge and keep the
        /// other in place.
        /// </summary>
        public float yMin
        {
            get { return this.yValue; }
        }

        public float yMax
        {
            get { return this.yValue + this.heightValue; }
        }

        public bool Equals(Rect other)
        {
            return this.xValue.Equals(other.xValue)
                   && this.yValue.Equals(other.yValue)
                   && this.widthValue.Equals(other.widthValue)
                   && this.heightValue.Equals(other.heightValue);
        }

        public override bool Equals(object obj)
        {
            return obj is Rect other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(this.xValue, this.yValue, this.widthValue, this.heightValue);
        }
    }
}
