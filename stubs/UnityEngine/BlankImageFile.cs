// Part of the stand-in for the Unity engine, written for this project (Dinocide scripts on .NET); not Unity's API.
// Writes a blank (black, opaque) PNG image of a given size: what a screenshot holds when nothing is rendered.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Writes a PNG of the given size with every pixel zero (black), where Unity's screenshot holds
    /// the rendered frame. Sizes below 1 become 1. The file holds an 8-bit RGB header, one zlib
    /// stream of rows each led by filter byte 0, and an end chunk. Each chunk carries its
    /// big-endian length and a CRC-32 over its type and data.
    /// </summary>
    internal static class BlankImageFile
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static void WritePng(string path, int width, int height)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            using (var file = File.Create(path))
            {
                file.Write(Signature, 0, Signature.Length);

                var header = new byte[13];
                WriteBigEndian(header, 0, (uint)width);
                WriteBigEndian(header, 4, (uint)height);
                header[8] = 8; // bits per channel
                header[9] = 2; // RGB
                WriteChunk(file, "IHDR", header);

                using (var pixels = new MemoryStream())
                {
                    using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, leaveOpen: true))
                    {
                        var row = new byte[1 + width * 3]; // filter byte 0, then black pixels
                        for (var y = 0; y < height; y++)
                        {
                            zlib.Write(row, 0, row.Length);
                        }
                    }

                    WriteChunk(file, "IDAT", pixels.ToArray());
                }

                WriteChunk(file, "IEND", new byte[0]);
            }
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            stream.Write(length, 0, 4);

            var typeBytes = Encoding.ASCII.GetBytes(type);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);

            var crc = Crc32(Crc32(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            var crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc);
            stream.Write(crcBytes, 0, 4);
        }

        private static uint Crc32(uint crc, byte[] data)
        {
            foreach (var b in data)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }

            return crc;
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
