/*
 * Parses an element's trimmed text as an invariant-culture integer; malformed or out-of-range text
 * throws.
 */
using System.Globalization;
using System.Xml.Linq;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    public static class XElementExtensions
    {
        public static int ToInt32(this XElement el)
        {
            return int.Parse(el.Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
