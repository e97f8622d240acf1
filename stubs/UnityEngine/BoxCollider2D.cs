// Stand-in for UnityEngine.BoxCollider2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// A box of the given size around the offset, scaled by the transform (rotation is not applied to the box).
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        internal BoxCollider2D()
        {
            this.size = new Vector2(1f, 1f);
        }

        public Vector2 size { get; set; }

        internal override Box WorldBox()
        {
            var center = this.WorldCenter;
            var scale = this.AbsoluteScale;
            var halfX = System.Math.Abs(this.size.x) * scale.x * 0.5f;
            var halfY = System.Math.Abs(this.size.y) * scale.y * 0.5f;
            return new Box(center.x - halfX, center.y - halfY, center.x + halfX, center.y + halfY);
        }
    }
}
