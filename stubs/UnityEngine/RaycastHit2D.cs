// Stand-in for UnityEngine.RaycastHit2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// What Physics2D.Raycast found: the collider, where and how far; true when something was hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            this.collider = collider;
            this.centroid = point;
            this.distance = distance;
        }

        /// <summary>
        /// Internal here, like distance; Unity makes both public.
        /// </summary>
        internal Collider2D collider { get; }

        /// <summary>For a ray the centroid is the hit point.</summary>
        public Vector2 centroid { get; }

        internal float distance { get; }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}
