// Stand-in for UnityEngine.Color, written for this project (Dinocide scripts on .NET); not Unity's code.
using System;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        /// <summary>
        /// Here r, g and b are internal, so game code can reach only a, while Unity exposes all
        /// four channels as public fields.
        /// </summary>
        internal float r;

        internal float g;

        internal float b;

        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b)
            : this(r, g, b, 1f)
        {
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }

        public static Color red
        {
            get { return new Color(1f, 0f, 0f, 1f); }
        }

        public static Color green
        {
            get { return new Color(0f, 1f, 0f, 1f); }
        }

        public static Color blue
        {
            get { return new Color(0f, 0f, 1f, 1f); }
        }

        public static Color magenta
        {
            get { return new Color(1f, 0f, 1f, 1f); }
        }

        public bool Equals(Color other)
        {
            return this.r.Equals(other.r) && this.g.Equals(other.g) && this.b.Equals(other.b) && this.a.Equals(other.a);
        }

        public override bool Equals(object obj)
        {
            return obj is Color other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(this.r, this.g, this.b, this.a);
        }
    }
}
