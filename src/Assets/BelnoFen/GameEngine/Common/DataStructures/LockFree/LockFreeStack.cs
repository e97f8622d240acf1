/*
 * A stack kept as a singly linked list whose head is swapped through SyncMethods.CAS, retried
 * until the swap succeeds, instead of a lock.
 */
namespace Assets.BelnoFen.GameEngine.Common.DataStructures.LockFree
{
    public class LockFreeStack<T>
    {
        private SingleLinkNode<T> head;

        /// <summary>
        /// An empty stack gives default(T), the same as a pushed default value; TryPop tells the
        /// two apart.
        /// </summary>
        public T Pop()
        {
            T item;
            this.TryPop(out item);
            return item;
        }

        public void Push(T item)
        {
            var node = new SingleLinkNode<T>();
            node.Item = item;
            do
            {
                // Each retry relinks the node to the head read this pass.
                node.Next = this.head;
            }
            while (!SyncMethods.CAS(ref this.head, node.Next, node));
        }

        public bool TryPop(out T item)
        {
            SingleLinkNode<T> node;
            do
            {
                node = this.head;
                if (node == null)
                {
                    item = default(T);
                    return false;
                }
            }
            while (!SyncMethods.CAS(ref this.head, node, node.Next));

            item = node.Item;
            return true;
        }
    }
}
