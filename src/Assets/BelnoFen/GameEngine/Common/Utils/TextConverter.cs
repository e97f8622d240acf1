namespace Assets.BelnoFen.GameEngine.Common.Utils
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// The text converter responsible for converting strings to bytes and vice versa using proper encoding.
    /// </summary>
    public static class TextConverter
    {
        public static readonly Encoding Encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);

        public static string ReadString(BinaryReader reader)
        {
            // The prefix is the UTF-8 byte count, not the character count, matching WriteString.
            // ReadBytes returns fewer bytes if the stream ends early.
            var textLength = reader.ReadUInt16();
            var bytes = reader.ReadBytes(textLength);
            return ToText(bytes);
        }

        public static byte[] ToBytes(string text)
        {
            return Encoding.GetBytes(text);
        }

        public static string ToText(byte[] bytes)
        {
            return Encoding.GetString(bytes);
        }

        /// <summary>
        /// Write string using length prefix (in bytes).
        ///
        /// Writes 0 as the length if null or empty string specified.
        /// </summary>
        public static void WriteString(BinaryWriter writer, string str)
        {
            // Null and empty both write 0, so ReadString gives back an empty string for either.
            if (string.IsNullOrEmpty(str))
            {
                writer.Write((ushort)0);
                return;
            }

            var bytes = ToBytes(str);
            // The limit applies to encoded bytes. 30000 three-byte characters make 90000 bytes and
            // throw.
            if (bytes.Length > ushort.MaxValue)
            {
                throw new Exception("String length exceeded for network sending");
            }

            var length = (ushort)bytes.Length;
            writer.Write(length);
            writer.Write(bytes);
        }
    }
}
