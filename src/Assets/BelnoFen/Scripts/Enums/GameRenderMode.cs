using Assets.BelnoFen.Scripts.Helpers;

namespace Assets.BelnoFen.Scripts.Enums
{
    /// <summary>
    /// The options switcher shows selection 1 in windowed mode, where the mode is always Normal: so Normal is 1.
    /// </summary>
    public enum GameRenderMode
    {
        [Localize(UILocalizationKeys.OptionsMenu_RenderMode_Blurred)]
        Blurred = 0,

        [Localize(UILocalizationKeys.OptionsMenu_RenderMode_Normal)]
        Normal = 1,

        [Localize(UILocalizationKeys.OptionsMenu_RenderMode_Stretched)]
        Stretched = 2
    }
}
