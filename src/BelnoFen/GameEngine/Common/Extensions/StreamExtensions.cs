namespace BelnoFen.GameEngine.Common.Extensions
{
    using System.IO;
    using static Assets.BelnoFen.Scripts.Global;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides extensions for Stream and BinaryReader instances.
    /// </summary>
    public static class StreamExtensions
    {
        private const int DefaultBufferSize = 16384;

        /// <summary>
        /// Copies from the output's current position. With a known length the output is sized first
        /// and then cut to the position reached, so a shorter input, or old output data past the
        /// end, is trimmed. SetLength needs a seekable, writable output.
        /// </summary>
        public static void CopyTo(this Stream input, Stream output, long? knownLength)
        {
            if (knownLength.HasValue)
            {
                output.SetLength(knownLength.Value);
            }

            // The pooled buffer is given back in finally, so it returns to the pool even when a
            // read or write throws.
            var bytesArraySegment = BufferManager.TakeBuffer(DefaultBufferSize);
            try
            {
                var buffer = bytesArraySegment.Data;
                int read;
                // Each read is bounded by buffer.Length as handed out by the pool. Only a read of
                // 0 ends the loop, so short reads simply continue.
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                }

                if (knownLength.HasValue)
                {
                    output.SetLength(output.Position);
                }
            }
            finally
            {
                BufferManager.ReturnBuffer(bytesArraySegment);
            }
        }

        /// <summary>
        /// Reads data from the reader and returns the result as a byte array.
        /// </summary>
        /// <param name="reader">The BinaryReader instance with the method applied.</param>
        /// <param name="knownLength">The optional known length. Will be used to set a capacity for internal stream
        /// used for the method execution, so the extra GC allocations are avoided.</param>
        /// <returns>The data as a byte array.</returns>
        [PublicAPI]
        public static byte[] ReadAllBytes([NotNull] this BinaryReader reader, long? knownLength)
        {
            // The buffer is pooled and always returned in finally, even if reading throws.
            var bytesArraySegment = BufferManager.TakeBuffer(DefaultBufferSize);
            try
            {
                using (var memoryStream = new MemoryStream())
                {
                    if (knownLength.HasValue)
                    {
                        // Capacity only presizes the stream. The bytes returned are exactly those
                        // read, whether knownLength is too small or too large.
                        memoryStream.Capacity = (int)knownLength.Value;
                    }

                    var buffer = bytesArraySegment.Data;
                    int readCount;
                    // Read gives 0 only at the end of the data, so partial reads keep looping.
                    while ((readCount = reader.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        memoryStream.Write(buffer, 0, readCount);
                    }

                    // ToArray copies only the written bytes, not the capacity, so an overestimated
                    // knownLength adds no zero padding.
                    return memoryStream.ToArray();
                }
            }
            finally
            {
                BufferManager.ReturnBuffer(bytesArraySegment);
            }
        }

        /// <summary>
        /// Reads data from stream and returns the result as a byte array.
        /// </summary>
        /// <param name="reader">The Stream instance with the method applied.</param>
        /// <param name="knownLength">The optional known length. Will be used to set a capacity for internal stream
        /// used for the method execution, so the extra GC allocations are avoided.</param>
        /// <returns>The data as a byte array.</returns>
        [PublicAPI]
        public static byte[] ReadAllBytes(
            [NotNull] this Stream reader,
            long? knownLength = null)
        {
            var bytesArraySegment = BufferManager.TakeBuffer(DefaultBufferSize);
            try
            {
                using (var memoryStream = new MemoryStream())
                {
                    if (knownLength.HasValue)
                    {
                        // Same rule as the BinaryReader overload: knownLength presizes only, and
                        // the result is what was read.
                        memoryStream.Capacity = (int)knownLength.Value;
                    }

                    var buffer = bytesArraySegment.Data;
                    int readCount;
                    while ((readCount = reader.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        memoryStream.Write(buffer, 0, readCount);
                    }

                    return memoryStream.ToArray();
                }
            }
            finally
            {
                BufferManager.ReturnBuffer(bytesArraySegment);
            }
        }
    }
}
