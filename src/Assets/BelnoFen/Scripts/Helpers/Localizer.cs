/*
 * Turns a UILocalizationKeys value into a dotted key under the ui prefix and asks
 * Global.Localization for the plain or formatted text.
 */
using System;
using Assets.BelnoFen.Scripts.Enums;

// ReSharper disable CheckNamespace

namespace Assets.BelnoFen.Scripts.Helpers
{
    public class Localizer
    {
        public static string Format(UILocalizationKeys uiLocalizationKey, object substitutionObject, Func<string, string> localizationFunc = null)
        {
            // Underscores become dots, so Button_OK gives the key ui.Button.OK;
            // Global.Localization must be set before this runs.
            var key = uiLocalizationKey.ToString();
            key = key.Replace("_", ".");
            return Global.Localization.Format("ui." + key, substitutionObject, localizationFunc);
        }

        public static string Get(UILocalizationKeys uiLocalizationKey)
        {
            var key = uiLocalizationKey.ToString();
            key = key.Replace("_", ".");
            return Global.Localization.Get("ui." + key);
        }
    }
}
