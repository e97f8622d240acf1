// Stand-in for UnityEngine.Physics2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// Gravity for Rigidbody2D, and queries that test the live scene colliders by their shapes and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        private static readonly HashSet<long> IgnoredPairs = new HashSet<long>();

        static Physics2D()
        {
            gravity = new Vector2(0f, -9.81f);
        }

        internal static Vector2 gravity { get; set; }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return LiveColliders(layerMask).FirstOrDefault(c => c.DistanceTo(point) <= radius);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = default(RaycastHit2D);
            if (direction.sqrMagnitude <= 0f)
            {
                return hit;
            }

            var unit = direction.normalized;
            foreach (var collider in LiveColliders(layerMask))
            {
                var entry = collider.RayEntry(origin, unit);
                if (entry == null || entry.Value > distance || (hit.collider != null && entry.Value >= hit.distance))
                {
                    continue;
                }

                var point = origin + (unit * entry.Value);
                hit = new RaycastHit2D(collider, point, entry.Value);
            }

            return hit;
        }

        /// <summary>
        /// Takes no ignore flag, so a pair can be added but never removed; Unity's IgnoreCollision
        /// has a third argument, and passing false makes the two colliders collide again.
        /// </summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            if (collider1 == null || collider2 == null)
            {
                return;
            }

            IgnoredPairs.Add(PairKey(collider1, collider2));
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return collider1 != null && collider2 != null && IgnoredPairs.Contains(PairKey(collider1, collider2));
        }

        private static long PairKey(Collider2D a, Collider2D b)
        {
            var first = Math.Min(a.GetInstanceID(), b.GetInstanceID());
            var second = Math.Max(a.GetInstanceID(), b.GetInstanceID());
            return ((long)first << 32) | (uint)second;
        }

        private static IEnumerable<Collider2D> LiveColliders(int layerMask)
        {
            foreach (var gameObject in GameObject.All.ToArray())
            {
                if (!gameObject.IsLive || (layerMask & (1 << gameObject.layer)) == 0)
                {
                    continue;
                }

                foreach (var collider in gameObject.GetComponents<Collider2D>())
                {
                    if (collider.enabled)
                    {
                        yield return collider;
                    }
                }
            }
        }
    }
}
