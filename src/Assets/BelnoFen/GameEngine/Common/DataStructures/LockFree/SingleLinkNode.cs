/*
 * Holds one item plus a reference to the next node, forming a singly linked chain.
 */
namespace Assets.BelnoFen.GameEngine.Common.DataStructures.LockFree
{
    internal class SingleLinkNode<T>
    {
        public SingleLinkNode<T> Next;

        public T Item;
    }
}
