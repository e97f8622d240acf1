using System.Globalization;
using System.Xml.Linq;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    /// <summary>
    /// Reading typed values from plain XML elements (save files and settings).
    /// </summary>
    public static class XElementExtensions
    {
        public static int ToInt32(this XElement el)
        {
            return int.Parse(el.Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
