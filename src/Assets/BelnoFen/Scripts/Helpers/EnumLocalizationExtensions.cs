/*
 * Lets any enum value be localized as value.GetLocalized() by passing it on to
 * LocalizeAttribute.GetLocalized.
 */
using System;

namespace Assets.BelnoFen.Scripts.Helpers
{
    public static class EnumLocalizationExtensions
    {
        public static string GetLocalized(this Enum value)
        {
            return LocalizeAttribute.GetLocalized(value);
        }
    }
}
