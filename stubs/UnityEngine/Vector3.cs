// Stand-in for UnityEngine.Vector3, written for this project (Dinocide scripts on .NET); not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;

        public float y;

        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            this.z = 0f;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0f, 1f, 0f); }
        }

        public static Vector3 down
        {
            get { return new Vector3(0f, -1f, 0f); }
        }

        internal static Vector3 right
        {
            get { return new Vector3(1f, 0f, 0f); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0f, 0f, 1f); }
        }

        public float sqrMagnitude
        {
            get { return (this.x * this.x) + (this.y * this.y) + (this.z * this.z); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(this.sqrMagnitude); }
        }

        /// <summary>This vector with length 1, or zero when it is (nearly) zero.</summary>
        public Vector3 normalized
        {
            get
            {
                var length = this.magnitude;
                return length > 1e-5f ? new Vector3(this.x / length, this.y / length, this.z / length) : zero;
            }
        }

        /// <summary>Moves current towards target by at most maxDistanceDelta, without passing it.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var delta = target - current;
            var distance = delta.magnitude;
            if (distance <= maxDistanceDelta || distance == 0f)
            {
                return target;
            }

            return current + (delta * (maxDistanceDelta / distance));
        }

        /// <summary>
        /// Turns the direction of current towards the direction of target by at most maxRadiansDelta, and moves
        /// its length towards the length of target by at most maxMagnitudeDelta.
        /// </summary>
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            var currentLength = current.magnitude;
            var targetLength = target.magnitude;
            if (currentLength < 1e-5f || targetLength < 1e-5f)
            {
                return MoveTowards(current, target, maxMagnitudeDelta);
            }

            var length = MoveTowardsLength(currentLength, targetLength, maxMagnitudeDelta);
            var from = current / currentLength;
            var to = target / targetLength;
            var cos = Dot(from, to);
            var angle = (float)Math.Acos(Math.Clamp(cos, -1f, 1f));
            if (angle <= maxRadiansDelta)
            {
                return to * length;
            }

            // The axis to turn about; for (nearly) opposite directions any axis at right angles to "from" will do.
            // Crossing with "right" (or "up") keeps a vector of the xy plane in that plane.
            var axis = Cross(from, to);
            if (axis.sqrMagnitude < 1e-12f)
            {
                axis = Cross(from, right);
                if (axis.sqrMagnitude < 1e-12f)
                {
                    axis = Cross(from, up);
                }
            }

            axis = axis.normalized;

            // Rodrigues' rotation of "from" about "axis" (which is at right angles to it) by maxRadiansDelta.
            var sin = (float)Math.Sin(maxRadiansDelta);
            var cosDelta = (float)Math.Cos(maxRadiansDelta);
            var turned = (from * cosDelta) + (Cross(axis, from) * sin);
            return turned.normalized * length;
        }

        private static float MoveTowardsLength(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }

            return current + (Math.Sign(target - current) * maxDelta);
        }

        private static float Dot(Vector3 a, Vector3 b)
        {
            return (a.x * b.x) + (a.y * b.y) + (a.z * b.z);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(
                (a.y * b.z) - (a.z * b.y),
                (a.z * b.x) - (a.x * b.z),
                (a.x * b.y) - (a.y * b.x));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        /// <summary>Equal when the two are closer than 1e-5 (as Unity compares vectors).</summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return (a - b).sqrMagnitude < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public bool Equals(Vector3 other)
        {
            return this.x.Equals(other.x) && this.y.Equals(other.y) && this.z.Equals(other.z);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3 other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(this.x, this.y, this.z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", this.x, this.y, this.z);
        }
    }
}
