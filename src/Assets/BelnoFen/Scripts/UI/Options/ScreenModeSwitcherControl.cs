/*
 * Switcher for GameScreenMode that starts from VideoSettingsManager.ScreenMode and writes each
 * change back with a localized label; RenderModeSwitcherControl reads that value every frame to
 * lock or unlock itself.
 */
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class ScreenModeSwitcherControl : BaseSwitcherControl<GameScreenMode>
    {
        protected override GameScreenMode GetInitialValue()
        {
            return VideoSettingsManager.ScreenMode;
        }

        protected override void OnValueUpdated()
        {
            ValueControl.text = CurrentValue.GetLocalized();
            VideoSettingsManager.ScreenMode = CurrentValue;
        }
    }
}
