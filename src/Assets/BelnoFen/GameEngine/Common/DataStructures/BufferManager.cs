/*
 * Pools byte arrays in power-of-two size classes, one lock-free stack per base-2 exponent of the
 * array length. TakeBuffer rounds a request up to the next power of two, pops a pooled array of
 * that size or allocates a new one, and wraps it with the requested logical length. ReturnBuffer
 * pushes an array back onto the stack for its actual length, and hits, misses and returns are
 * counted along the way.
 */
using Assets.BelnoFen.GameEngine.Common.DataStructures.LockFree;

namespace Assets.BelnoFen.GameEngine.Common.DataStructures
{
    public abstract class BufferManager
    {
        public static BufferManager CreateBufferManager(long maxBufferPoolSize, int maxBufferSize)
        {
            return new DefaultBufferManager(maxBufferPoolSize, maxBufferSize);
        }

        public abstract void ReturnBuffer(BytesArraySegment buffer);

        public abstract BytesArraySegment TakeBuffer(int bufferSize);

        private class DefaultBufferManager : BufferManager
        {
            private LockFreeStack<byte[]>[] buffers;

            private uint hits;

            private uint miss;

            private long max_pool_size;

            private int max_size;

            private uint returns;

            public DefaultBufferManager(long maxBufferPoolSize, int maxBufferSize)
            {
                this.max_pool_size = maxBufferPoolSize;
                this.max_size = maxBufferSize;
                // Example: a maximum of 100 has log2 6, giving buckets 0 to 6, but 100 rounds up
                // to 128, so an eighth bucket (index 7) is added; a maximum of 128 already reaches
                // index 7 and gets 8 buckets without the extra step.
                int bufferCount = 1 + log2((uint)this.max_size);
                if (this.max_size > 0 && this.NormalizeBufferSize(this.max_size) != this.max_size)
                {
                    // sizes are rounded up to a power of two: a maximum between two of them needs the upper one's bucket
                    bufferCount++;
                }

                this.buffers = new LockFreeStack<byte[]>[bufferCount];
                for (int i = 0; i < bufferCount; i++)
                {
                    this.buffers[i] = new LockFreeStack<byte[]>();
                }
            }

            public override void ReturnBuffer(BytesArraySegment buffer)
            {
                if (buffer.Length == 0)
                {
                    return; // just ignore empty buffer to return - no need in return it at all
                }

                var data = buffer.Data;
                var dataSize = data.Length;
                // The bucket comes from the whole array's length, not the segment's logical
                // Length, so an array taken for a 100-byte request goes back to the 128 bucket.
                var logicalBufferSize = (uint)dataSize;
                int index = log2(logicalBufferSize);
                var buffersStack = this.buffers[index];

                buffersStack.Push(data);
                ++this.returns;
            }

            public override BytesArraySegment TakeBuffer(int bufferSize)
            {
                // A negative maximum skips the upper-bound check.
                if (bufferSize < 0 || (this.max_size >= 0 && bufferSize > this.max_size))
                {
                    throw new System.ArgumentOutOfRangeException();
                }

                if (bufferSize == 0)
                {
                    // Zero-length requests share the one Empty segment and never touch a stack.
                    return BytesArraySegment.Empty;
                }

                var requestedSize = bufferSize;
                bufferSize = this.NormalizeBufferSize(bufferSize);
                var index = log2((uint)bufferSize);
                var buffersStack = this.buffers[index];
                var pooledBuffer = buffersStack.Pop();
                if (pooledBuffer != null)
                {
                    ++this.hits;
                    // A pooled array can still hold bytes from its previous user; only Length
                    // marks the requested part.
                    return new BytesArraySegment(pooledBuffer, requestedSize);
                }
                else
                {
                    ++this.miss;
                    return new BytesArraySegment(new byte[bufferSize], requestedSize);
                }
            }

            /// <summary>
            /// Binary search over bit widths giving the floor: 1000 passes the 256 step (n = 3, r =
            /// 8) and the 2 step (r = 9), so the result is 9; zero returns -1.
            /// </summary>
            private static int log2(uint n)
            {
                int r = 0; // r will be lg(n)

                if (n >= 65536)
                {
                    n >>= 16;
                    r += 16;
                }

                if (n >= 256)
                {
                    n >>= 8;
                    r += 8;
                }

                if (n >= 16)
                {
                    n >>= 4;
                    r += 4;
                }

                if (n >= 4)
                {
                    n >>= 2;
                    r += 2;
                }

                if (n >= 2)
                {
                    r += 1;
                }

                return n > 0 ? r : -1;
            }

            /// <summary>
            /// Rounds up to a power of two by spreading the highest set bit of v - 1 into all lower
            /// bits and adding one: 100 gives 99, then 127, then 128, while an exact power such as
            /// 64 stays 64.
            /// </summary>
            private int NormalizeBufferSize(int v)
            {
                v--;
                v |= v >> 1;
                v |= v >> 2;
                v |= v >> 4;
                v |= v >> 8;
                v |= v >> 16;
                v++;
                return v;
            }
        }
    }
}
