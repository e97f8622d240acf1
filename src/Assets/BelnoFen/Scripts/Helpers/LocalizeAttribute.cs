/*
 * Attaches a UI localization key to an enum member and resolves it to text through Localizer; enum
 * members without the attribute yield the literal UNLOCALIZED instead of throwing.
 */
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.Scripts.Enums;
using System;
// ReSharper disable CheckNamespace

namespace Assets.BelnoFen.Scripts.Helpers
{
    public class LocalizeAttribute : Attribute
    {
        private readonly UILocalizationKeys key;

        public LocalizeAttribute(UILocalizationKeys key)
        {
            this.key = key;
        }

        public static string GetLocalized(Enum value)
        {
            var attribute = value.GetAttribute<LocalizeAttribute>();
            return attribute == null ? "UNLOCALIZED" : attribute.GetLocalized();
        }

        public string GetLocalized()
        {
            // Nothing is cached here, and each call asks Localizer again.
            return Localizer.Get(key);
        }
    }
}
