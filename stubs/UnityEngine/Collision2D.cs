// Stand-in for UnityEngine.Collision2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// What an OnCollision*2D message carries; the host or a test makes it, as the engine would on a contact.
namespace UnityEngine
{
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        /// <summary>The incoming collider (the other object's).</summary>
        private Collider2D collider { get; }

        /// <summary>
        /// Unlike Unity, where Collision2D.collider is public, collider is private here and only
        /// gameObject reads it.
        /// </summary>
        public GameObject gameObject
        {
            get { return this.collider != null ? this.collider.gameObject : null; }
        }
    }
}
