// Stand-in for UnityEngine.ColorUtility, written for this project (Dinocide scripts on .NET); not Unity's code.
// Parses HTML colors: #RGB, #RGBA, #RRGGBB, #RRGGBBAA and the usual color names.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        private static readonly Dictionary<string, string> NamedColors = new Dictionary<string, string>
        {
            { "red", "#FF0000" },
            { "cyan", "#00FFFF" },
            { "aqua", "#00FFFF" },
            { "blue", "#0000FF" },
            { "darkblue", "#0000A0" },
            { "lightblue", "#ADD8E6" },
            { "purple", "#800080" },
            { "yellow", "#FFFF00" },
            { "lime", "#00FF00" },
            { "fuchsia", "#FF00FF" },
            { "magenta", "#FF00FF" },
            { "white", "#FFFFFF" },
            { "silver", "#C0C0C0" },
            { "grey", "#808080" },
            { "gray", "#808080" },
            { "black", "#000000" },
            { "orange", "#FFA500" },
            { "brown", "#A52A2A" },
            { "maroon", "#800000" },
            { "green", "#008000" },
            { "olive", "#808000" },
            { "navy", "#000080" },
            { "teal", "#008080" }
        };

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(1f, 1f, 1f, 1f);
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }

            string named;
            if (NamedColors.TryGetValue(htmlString.ToLowerInvariant(), out named))
            {
                htmlString = named;
            }

            if (htmlString[0] != '#')
            {
                return false;
            }

            var hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                // short form: each digit is doubled
                var expanded = new char[hex.Length * 2];
                for (var i = 0; i < hex.Length; i++)
                {
                    expanded[i * 2] = expanded[(i * 2) + 1] = hex[i];
                }

                hex = new string(expanded);
            }

            if (hex.Length != 6 && hex.Length != 8)
            {
                return false;
            }

            uint value;
            if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }

            if (hex.Length == 6)
            {
                value = (value << 8) | 0xFF;
            }

            color = new Color(
                ((value >> 24) & 0xFF) / 255f,
                ((value >> 16) & 0xFF) / 255f,
                ((value >> 8) & 0xFF) / 255f,
                (value & 0xFF) / 255f);
            return true;
        }
    }
}
