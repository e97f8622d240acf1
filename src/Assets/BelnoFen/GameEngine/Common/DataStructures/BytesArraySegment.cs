/*
 * Pairs a byte array with a logical length that may be shorter than the array, as handed out by
 * the buffer pool.
 */
namespace Assets.BelnoFen.GameEngine.Common.DataStructures
{
    public struct BytesArraySegment
    {
        public static BytesArraySegment Empty = new BytesArraySegment(new byte[0], 0);

        // raw data
        public readonly byte[] Data;

        // logical length of data
        public readonly int Length;

        public BytesArraySegment(byte[] data, int length)
        {
            this.Data = data;
            this.Length = length;
        }
    }
}
