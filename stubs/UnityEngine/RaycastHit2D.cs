// Stand-in for UnityEngine.RaycastHit2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// What Physics2D.Raycast found: the collider, where and how far; true when something was hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.centroid = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider2D collider { get; }

        public Vector2 point { get; }

        /// <summary>For a ray the centroid is the hit point.</summary>
        public Vector2 centroid { get; }

        public Vector2 normal { get; }

        public float distance { get; }

        public Transform transform
        {
            get { return this.collider != null ? this.collider.transform : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return this.collider != null ? this.collider.attachedRigidbody : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}
