// Stand-in for UnityEngine.Quaternion, written for this project (Dinocide scripts on .NET); not Unity's code.
// Rotations as unit quaternions (x, y, z, w). Euler angles are in degrees and follow Unity's order:
// a rotation by z first, then by x, then by y.
using System;

namespace UnityEngine
{
    public struct Quaternion : IEquatable<Quaternion>
    {
        private const float DegToRad = (float)(Math.PI / 180.0);

        private const float RadToDeg = (float)(180.0 / Math.PI);

        /// <summary>
        /// x, y and w are internal in this stub; in Unity all four components are public fields.
        /// </summary>
        internal float x;

        internal float y;

        public float z;

        internal float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        /// <summary>The rotation as Euler angles in degrees, each in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            // Read-only in this stub; Unity's eulerAngles also has a setter.
            get
            {
                var q = this.Normalized();

                // The needed entries of the rotation matrix R = Ry * Rx * Rz.
                var m00 = 1f - (2f * ((q.y * q.y) + (q.z * q.z)));
                var m02 = 2f * ((q.x * q.z) + (q.w * q.y));
                var m10 = 2f * ((q.x * q.y) + (q.w * q.z));
                var m11 = 1f - (2f * ((q.x * q.x) + (q.z * q.z)));
                var m12 = 2f * ((q.y * q.z) - (q.w * q.x));
                var m20 = 2f * ((q.x * q.z) - (q.w * q.y));
                var m22 = 1f - (2f * ((q.x * q.x) + (q.y * q.y)));

                var sinX = Math.Clamp(-m12, -1f, 1f);
                var angleX = Math.Asin(sinX);
                double angleY;
                double angleZ;
                if (Math.Abs(sinX) < 0.99999f)
                {
                    angleY = Math.Atan2(m02, m22);
                    angleZ = Math.Atan2(m10, m11);
                }
                else
                {
                    // Looking straight up or down: y and z turn about the same axis; put it all in y.
                    angleY = Math.Atan2(-m20, m00);
                    angleZ = 0.0;
                }

                return new Vector3(
                    Wrap360((float)angleX * RadToDeg),
                    Wrap360((float)angleY * RadToDeg),
                    Wrap360((float)angleZ * RadToDeg));
            }
        }

        /// <summary>Rotation by z degrees about z, then x degrees about x, then y degrees about y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            var qx = AngleAxisRadians(x * DegToRad, 1f, 0f, 0f);
            var qy = AngleAxisRadians(y * DegToRad, 0f, 1f, 0f);
            var qz = AngleAxisRadians(z * DegToRad, 0f, 0f, 1f);
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>Rotation by angle degrees about axis; identity for a zero axis.</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var length = axis.magnitude;
            if (length < 1e-6f)
            {
                return identity;
            }

            return AngleAxisRadians(angle * DegToRad, axis.x / length, axis.y / length, axis.z / length);
        }

        /// <summary>The rotation that undoes this one.</summary>
        internal static Quaternion Inverse(Quaternion rotation)
        {
            var normSq = rotation.NormSquared();
            if (normSq < 1e-12f)
            {
                return identity;
            }

            return new Quaternion(-rotation.x / normSq, -rotation.y / normSq, -rotation.z / normSq, rotation.w / normSq);
        }

        /// <summary>The rotation b followed by the rotation a.</summary>
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                (a.w * b.x) + (a.x * b.w) + (a.y * b.z) - (a.z * b.y),
                (a.w * b.y) - (a.x * b.z) + (a.y * b.w) + (a.z * b.x),
                (a.w * b.z) + (a.x * b.y) - (a.y * b.x) + (a.z * b.w),
                (a.w * b.w) - (a.x * b.x) - (a.y * b.y) - (a.z * b.z));
        }

        /// <summary>
        /// The point turned by the rotation. A quaternion that is not of length 1 is taken as its unit
        /// quaternion; an all-zero one (a default value) leaves the point as it is.
        /// </summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            // Normalizing first is this stub's own step. Unity applies the quaternion as given, so
            // a non-unit rotation there does not act as its unit rotation.
            var q = rotation.Normalized();

            // v' = v + 2w (u x v) + 2 u x (u x v), u = (x, y, z)
            var tx = 2f * ((q.y * point.z) - (q.z * point.y));
            var ty = 2f * ((q.z * point.x) - (q.x * point.z));
            var tz = 2f * ((q.x * point.y) - (q.y * point.x));
            return new Vector3(
                point.x + (q.w * tx) + ((q.y * tz) - (q.z * ty)),
                point.y + (q.w * ty) + ((q.z * tx) - (q.x * tz)),
                point.z + (q.w * tz) + ((q.x * ty) - (q.y * tx)));
        }

        private static Quaternion AngleAxisRadians(float radians, float ax, float ay, float az)
        {
            var half = radians * 0.5f;
            var sin = (float)Math.Sin(half);
            return new Quaternion(ax * sin, ay * sin, az * sin, (float)Math.Cos(half));
        }

        private static float Wrap360(float degrees)
        {
            var wrapped = degrees % 360f;
            if (wrapped < 0f)
            {
                wrapped += 360f;
            }

            return wrapped >= 360f ? 0f : wrapped;
        }

        private float NormSquared()
        {
            return (this.x * this.x) + (this.y * this.y) + (this.z * this.z) + (this.w * this.w);
        }

        private Quaternion Normalized()
        {
            var normSq = this.NormSquared();
            if (normSq < 1e-12f)
            {
                return identity;
            }

            var norm = (float)Math.Sqrt(normSq);
            return new Quaternion(this.x / norm, this.y / norm, this.z / norm, this.w / norm);
        }

        public bool Equals(Quaternion other)
        {
            return this.x.Equals(other.x) && this.y.Equals(other.y) && this.z.Equals(other.z) && this.w.Equals(other.w);
        }

        public override bool Equals(object obj)
        {
            return obj is Quaternion other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(this.x, this.y, this.z, this.w);
        }
    }
}
