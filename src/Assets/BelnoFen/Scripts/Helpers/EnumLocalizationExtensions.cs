using System;

namespace Assets.BelnoFen.Scripts.Helpers
{
    public static class EnumLocalizationExtensions
    {
        /// <summary>
        /// The localized text of an enum value marked with <see cref="LocalizeAttribute"/>.
        /// </summary>
        public static string GetLocalized(this Enum value)
        {
            return LocalizeAttribute.GetLocalized(value);
        }
    }
}
