namespace Assets.BelnoFen.GameEngine.Common.DataStructures.LockFree
{
    /// <summary>
    /// A stack that many threads may push to and pop from without locks (compare-and-swap on its head node).
    /// </summary>
    public class LockFreeStack<T>
    {
        private SingleLinkNode<T> head;

        /// <summary>
        /// Takes the item on top of the stack; the default value when the stack is empty.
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
