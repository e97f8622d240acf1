// Stand-in for UnityEngine.Collision2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// What an OnCollision*2D message carries; the host or a test makes it, as the engine would on a contact.
namespace UnityEngine
{
    public class Collision2D
    {
        /// <summary>A contact of <paramref name="otherCollider"/> (the receiver's) with <paramref name="collider"/>.</summary>
        public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.relativeVelocity = relativeVelocity;
        }

        public Collision2D(Collider2D collider)
            : this(collider, null, Vector2.zero)
        {
        }

        /// <summary>The incoming collider (the other object's).</summary>
        public Collider2D collider { get; }

        /// <summary>The receiver's own collider.</summary>
        public Collider2D otherCollider { get; }

        public Vector2 relativeVelocity { get; }

        public GameObject gameObject
        {
            get { return this.collider != null ? this.collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return this.collider != null ? this.collider.transform : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return this.collider != null ? this.collider.attachedRigidbody : null; }
        }
    }
}
