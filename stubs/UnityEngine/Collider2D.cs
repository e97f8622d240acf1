// Stand-in for UnityEngine.Collider2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// A shape on a GameObject, placed by its transform and offset; Physics2D queries test it. Nothing is solved.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get { return this.gameObject.GetComponentInParent<Rigidbody2D>(); }
        }

        public Bounds bounds
        {
            get
            {
                var box = this.WorldBox();
                return new Bounds(
                    new Vector3((box.xMin + box.xMax) * 0.5f, (box.yMin + box.yMax) * 0.5f, this.transform.position.z),
                    new Vector3(box.xMax - box.xMin, box.yMax - box.yMin, 0f));
            }
        }

        /// <summary>The collider's offset placed in the world by its transform.</summary>
        internal Vector2 WorldCenter
        {
            get { return this.transform.TransformPoint(new Vector3(this.offset.x, this.offset.y, 0f)); }
        }

        internal Vector2 AbsoluteScale
        {
            get
            {
                var scale = this.transform.lossyScale;
                return new Vector2(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        /// <summary>The world box around the shape (a point for a bare Collider2D).</summary>
        internal virtual Box WorldBox()
        {
            var center = this.WorldCenter;
            return new Box(center.x, center.y, center.x, center.y);
        }

        /// <summary>Distance from the point to the shape; 0 inside it.</summary>
        internal virtual float DistanceTo(Vector2 point)
        {
            var box = this.WorldBox();
            var dx = Math.Max(Math.Max(box.xMin - point.x, 0f), point.x - box.xMax);
            var dy = Math.Max(Math.Max(box.yMin - point.y, 0f), point.y - box.yMax);
            return (float)Math.Sqrt((dx * dx) + (dy * dy));
        }

        /// <summary>Distance along the unit direction at which the ray enters the shape, or null.</summary>
        internal virtual float? RayEntry(Vector2 origin, Vector2 direction)
        {
            var box = this.WorldBox();
            var tMin = 0f;
            var tMax = float.MaxValue;
            if (!Slab(origin.x, direction.x, box.xMin, box.xMax, ref tMin, ref tMax)
                || !Slab(origin.y, direction.y, box.yMin, box.yMax, ref tMin, ref tMax))
            {
                return null;
            }

            return tMin;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(direction) < 1e-8f)
            {
                return origin >= min && origin <= max;
            }

            var t1 = (min - origin) / direction;
            var t2 = (max - origin) / direction;
            if (t1 > t2)
            {
                var swap = t1;
                t1 = t2;
                t2 = swap;
            }

            if (t1 > tMin)
            {
                tMin = t1;
            }

            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        /// <summary>An axis-aligned box by its edges, in world units.</summary>
        internal struct Box
        {
            public readonly float xMin;

            public readonly float yMin;

            public readonly float xMax;

            public readonly float yMax;

            public Box(float xMin, float yMin, float xMax, float yMax)
            {
                this.xMin = xMin;
                this.yMin = yMin;
                this.xMax = xMax;
                this.yMax = yMax;
            }
        }
    }
}
