/*
 * Parses an HTML-style colour string such as #FF0000 into a Unity Color, and throws with the bad
 * input in the message when parsing fails.
 */
using System;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Helpers
{
    public class ColorHelper
    {
        public static Color FromHex(string hexString)
        {
            Color color;
            if (!ColorUtility.TryParseHtmlString(hexString, out color))
            {
                throw new Exception("Wrong hex color: " + hexString);
            }

            return color;
        }
    }
}
