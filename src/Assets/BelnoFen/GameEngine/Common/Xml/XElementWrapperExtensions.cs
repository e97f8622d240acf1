/*
 * Converts the text of wrapped XML elements into typed values, throwing XElementException with the
 * element attached when the text doesn't parse. The WithDefault variants check for a missing
 * element and for blank text first. An absent or empty element therefore yields the default, while
 * present but malformed text still throws.
 */
using System;
using System.Globalization;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Xml.Exceptions;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    public static class XElementWrapperExtensions
    {
        /// <summary>
        /// True for a null wrapper reference or for a wrapper with no underlying element;
        /// ReferenceEquals bypasses any overloaded equality operator.
        /// </summary>
        public static bool IsMissing(this XElementWrapper el)
        {
            return ReferenceEquals(el, null) || el.XElement == null;
        }

        public static bool ToBool(this XElementWrapper el)
        {
            var value = el.Value.Trim();
            // Matching ignores case after trimming, so " Yes " is true and "FALSE" is false; any
            // other text, including empty text, throws.
            switch (value.ToLowerInvariant())
            {
                case "true":
                case "1":
                case "yes":
                    return true;

                case "false":
                case "0":
                case "no":
                    return false;

                default:
                    throw new XElementException($"Not a boolean value: \"{value}\"", el);
            }
        }

        public static bool ToBoolWithDefault(this XElementWrapper el, bool defaultValue)
        {
            return el.IsMissing() || el.Value.Trim().Length == 0
                       ? defaultValue
                       : el.ToBool();
        }

        public static TEnum ToEnum<TEnum>(this XElementWrapper el)
            where TEnum : struct
        {
            var value = el.Value.Trim();
            if (value.TryParse(out TEnum result))
            {
                return result;
            }

            // The message lists every member name of the enum so the data author can see the valid
            // choices.
            throw new XElementException(
                $"Unknown {typeof(TEnum).Name} value: \"{value}\". Known values: {string.Join(", ", Enum.GetNames(typeof(TEnum)))}",
                el);
        }

        public static TEnum ToEnumWithDefault<TEnum>(this XElementWrapper el, TEnum defaultValue)
            where TEnum : struct
        {
            return el.IsMissing() || el.Value.Trim().Length == 0
                       ? defaultValue
                       : el.ToEnum<TEnum>();
        }

        public static float ToFloat(this XElementWrapper el)
        {
            var value = el.Value.Trim();
            // The invariant culture fixes the dot as the decimal separator whatever the system
            // locale, so "1.5" parses and "1,5" throws.
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }

            throw new XElementException($"Not a number: \"{value}\"", el);
        }

        public static string ToStringWithDefault(this XElementWrapper el, string defaultValue)
        {
            // Unlike the other defaults, present but empty text comes back as an empty string;
            // only a missing element gives defaultValue.
            return el.IsMissing()
                       ? defaultValue
                       : el.Value.Trim();
        }

        public static ushort ToUInt16(this XElementWrapper el)
        {
            var value = el.Value.Trim();
            // Negative values and values above 65535 fail TryParse and throw.
            if (ushort.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }

            throw new XElementException($"Not an integer from 0 to {ushort.MaxValue}: \"{value}\"", el);
        }

        public static ushort ToUInt16WithDefault(this XElementWrapper el, ushort defaultValue)
        {
            return el.IsMissing() || el.Value.Trim().Length == 0
                       ? defaultValue
                       : el.ToUInt16();
        }
    }
}
