/*
 * Decodes a byte buffer with TextConverter.Encoding, first dropping a leading UTF-8 byte order
 * mark (EF BB BF) so it does not become a character at the start of the text.
 */
namespace Assets.BelnoFen.GameEngine.Common.Helpers
{
    using System.Text;

    using Assets.BelnoFen.GameEngine.Common.Utils;

    public static class StringHelper
    {
        public static string GetUtf8StringWithoutBOM(byte[] data)
        {
            // remove utf8 BOM from the buffer - required by C# framework
            string xml;
            if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
            {
                xml = TextConverter.Encoding.GetString(data, 3, data.Length - 3);
            }
            else
            {
                xml = TextConverter.Encoding.GetString(data);
            }

            return xml;
        }
    }
}
