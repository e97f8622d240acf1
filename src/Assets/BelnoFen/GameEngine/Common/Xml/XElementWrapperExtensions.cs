namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    using Assets.BelnoFen.GameEngine.Common.Xml.Exceptions;

    /// <summary>
    /// Reads optional values of XML elements: a missing element (or an empty one) gives the default value.
    /// </summary>
    public static class XElementWrapperExtensions
    {
        public static bool ToBoolWithDefault(this XElementWrapper xElementWrapper, bool defaultValue)
        {
            var value = xElementWrapper.ToStringWithDefault(null);
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            value = value.Trim();
            bool result;
            if (bool.TryParse(value, out result))
            {
                return result;
            }

            switch (value)
            {
                case "1":
                    return true;
                case "0":
                    return false;
                default:
                    throw new XElementException("Cannot convert value to bool: " + value, xElementWrapper);
            }
        }

        public static string ToStringWithDefault(this XElementWrapper xElementWrapper, string defaultValue)
        {
            if (ReferenceEquals(xElementWrapper, null) || xElementWrapper.XElement == null)
            {
                return defaultValue;
            }

            return xElementWrapper.Value;
        }
    }
}
