/*
 * Screen modes, each tagged with a Localize attribute that names the options-menu key for its
 * label.
 */
using Assets.BelnoFen.Scripts.Helpers;

namespace Assets.BelnoFen.Scripts.Enums
{
    public enum GameScreenMode
    {
        [Localize(UILocalizationKeys.OptionsMenu_ScreenMode_Windowed)]
        Windowed = 0,

        [Localize(UILocalizationKeys.OptionsMenu_ScreenMode_Fullscreen)]
        Fullscreen = 1
    }
}
