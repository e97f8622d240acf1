// Stand-in for UnityEngine.EdgeCollider2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// A line through its points (local to the transform, after the offset); queries test its segments.
using System;

namespace UnityEngine
{
    public class EdgeCollider2D : Collider2D
    {
        /// <summary>
        /// Unity's EdgeCollider2D lets its points be read and set through the public points
        /// property. Here they stay at these two, so every edge is one segment from (-0.5, 0) to
        /// (0.5, 0) before offset and transform.
        /// </summary>
        private Vector2[] pointsValue = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal Vector2[] WorldPoints()
        {
            var world = new Vector2[this.pointsValue.Length];
            for (var i = 0; i < world.Length; i++)
            {
                var local = this.pointsValue[i] + this.offset;
                world[i] = this.transform.TransformPoint(new Vector3(local.x, local.y, 0f));
            }

            return world;
        }

        internal override Box WorldBox()
        {
            var world = this.WorldPoints();
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            foreach (var p in world)
            {
                xMin = Math.Min(xMin, p.x);
                yMin = Math.Min(yMin, p.y);
                xMax = Math.Max(xMax, p.x);
                yMax = Math.Max(yMax, p.y);
            }

            return new Box(xMin, yMin, xMax, yMax);
        }

        internal override float DistanceTo(Vector2 point)
        {
            var world = this.WorldPoints();
            var best = float.MaxValue;
            for (var i = 0; i + 1 < world.Length; i++)
            {
                var a = world[i];
                var ab = world[i + 1] - a;
                var lengthSqr = ab.sqrMagnitude;
                var t = lengthSqr > 0f ? Mathf.Clamp01((((point.x - a.x) * ab.x) + ((point.y - a.y) * ab.y)) / lengthSqr) : 0f;
                best = Math.Min(best, (point - (a + (ab * t))).magnitude);
            }

            return best;
        }

        internal override float? RayEntry(Vector2 origin, Vector2 direction)
        {
            var world = this.WorldPoints();
            float? best = null;
            for (var i = 0; i + 1 < world.Length; i++)
            {
                var a = world[i];
                var segment = world[i + 1] - a;
                var denominator = (direction.x * segment.y) - (direction.y * segment.x);
                if (Math.Abs(denominator) < 1e-8f)
                {
                    continue;
                }

                var toA = a - origin;
                var t = ((toA.x * segment.y) - (toA.y * segment.x)) / denominator;
                var u = ((toA.x * direction.y) - (toA.y * direction.x)) / denominator;
                if (t >= 0f && u >= 0f && u <= 1f && (best == null || t < best.Value))
                {
                    best = t;
                }
            }

            return best;
        }
    }
}
