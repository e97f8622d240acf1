// Stand-in for UnityEngine.Vector2, written for this project (Dinocide scripts on .NET); not Unity's code.
using System;

namespace UnityEngine
{
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;

        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public static Vector2 up
        {
            get { return new Vector2(0f, 1f); }
        }

        public static Vector2 right
        {
            get { return new Vector2(1f, 0f); }
        }

        /// <summary>
        /// This and normalized are internal here but public in Unity, so only code in this assembly
        /// can use them.
        /// </summary>
        internal float sqrMagnitude
        {
            get { return (this.x * this.x) + (this.y * this.y); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(this.sqrMagnitude); }
        }

        /// <summary>This vector with length 1, or zero when it is (nearly) zero.</summary>
        internal Vector2 normalized
        {
            get
            {
                var length = this.magnitude;
                return length > 1e-5f ? new Vector2(this.x / length, this.y / length) : zero;
            }
        }

        public void Normalize()
        {
            this = this.normalized;
        }

        /// <summary>Goes from a to b by t, t clamped to [0, 1].</summary>
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + ((b.x - a.x) * t), a.y + ((b.y - a.y) * t));
        }

        /// <summary>Moves current towards target by at most maxDistanceDelta, without passing it.</summary>
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            var delta = target - current;
            var distance = delta.magnitude;
            if (distance <= maxDistanceDelta || distance == 0f)
            {
                return target;
            }

            return current + (delta * (maxDistanceDelta / distance));
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator -(Vector2 a)
        {
            return new Vector2(-a.x, -a.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator *(float d, Vector2 a)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        /// <summary>Equal when the two are closer than 1e-5 (as Unity compares vectors).</summary>
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return (a - b).sqrMagnitude < 1e-10f;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// Unlike the tolerant ==, this test is exact per component. It goes through float.Equals,
        /// so two NaN components count as equal here, whereas Unity compares with == and finds NaN
        /// unequal.
        /// </summary>
        public bool Equals(Vector2 other)
        {
            return this.x.Equals(other.x) && this.y.Equals(other.y);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(this.x, this.y);
        }
    }
}
