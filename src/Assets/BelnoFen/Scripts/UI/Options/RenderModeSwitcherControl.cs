/*
 * Switcher for GameRenderMode that takes its start value from VideoSettingsManager and writes each
 * change back there with a localized label. Every frame it follows the screen mode: outside
 * Fullscreen the button is not interactable, the selection is forced to Normal, and its texts use
 * the inactive style.
 */
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class RenderModeSwitcherControl : BaseSwitcherControl<GameRenderMode>
    {
        private AtomicText[] atomicText;

        private Button rendererModeButton;

        protected override GameRenderMode GetInitialValue()
        {
            return VideoSettingsManager.RenderMode;
        }

        protected override void OnValueUpdated()
        {
            ValueControl.text = CurrentValue.GetLocalized();
            VideoSettingsManager.RenderMode = CurrentValue;
        }

        protected override void Start()
        {
            base.Start();

            rendererModeButton = GetComponent<Button>();

            // All AtomicText children are cached once here so Update can restyle them every frame.
            atomicText = GetComponentsInChildren<AtomicText>();
        }

        protected override void Update()
        {
            base.Update();

            rendererModeButton.interactable = VideoSettingsManager.ScreenMode == GameScreenMode.Fullscreen;

            // Re-applied every frame, so while the screen is not Fullscreen any other choice is
            // turned back to Normal at once.
            SelectionIndex = VideoSettingsManager.ScreenMode != GameScreenMode.Fullscreen
                                 ? (int)GameRenderMode.Normal
                                 : SelectionIndex;

            foreach (var atomicTextItem in atomicText)
            {
                atomicTextItem.StyleId = rendererModeButton.IsInteractable()
                                             ? AtomicTextStyleId.MenuItem
                                             : AtomicTextStyleId.MenuItemInactive;
            }
        }
    }
}
