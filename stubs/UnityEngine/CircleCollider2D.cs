// Stand-in for UnityEngine.CircleCollider2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// A circle of the given radius around the offset, scaled by the larger axis of the transform's scale.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A circle whose world radius is the absolute radius times the larger absolute scale axis. Its
    /// shape tests give a bounding box, the gap to a point (0 inside) and the distance along a unit
    /// ray to its first entry, which is 0 when the ray starts inside. Nothing is simulated.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        internal CircleCollider2D()
        {
            this.radius = 0.5f;
        }

        public float radius { get; set; }

        internal float WorldRadius
        {
            get
            {
                var scale = this.AbsoluteScale;
                return Math.Abs(this.radius) * Math.Max(scale.x, scale.y);
            }
        }

        internal override Box WorldBox()
        {
            var center = this.WorldCenter;
            var r = this.WorldRadius;
            return new Box(center.x - r, center.y - r, center.x + r, center.y + r);
        }

        internal override float DistanceTo(Vector2 point)
        {
            return Math.Max(0f, (point - this.WorldCenter).magnitude - this.WorldRadius);
        }

        internal override float? RayEntry(Vector2 origin, Vector2 direction)
        {
            var center = this.WorldCenter;
            var r = this.WorldRadius;
            var toOrigin = origin - center;
            if (toOrigin.sqrMagnitude <= r * r)
            {
                return 0f;
            }

            var b = (toOrigin.x * direction.x) + (toOrigin.y * direction.y);
            var c = toOrigin.sqrMagnitude - (r * r);
            var discriminant = (b * b) - c;
            if (discriminant < 0f)
            {
                return null;
            }

            var t = -b - (float)Math.Sqrt(discriminant);
            if (t < 0f)
            {
                return null;
            }

            return t;
        }
    }
}
