/*
 * Slider bound to AudioSystem.Instance.VolumeSound; each change plays the MenuItemFocused UI
 * sound, so the player hears the new effects volume as it is set.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class SoundVolumeSliderControl : BaseSliderControl
    {
        public override float CurrentValue
        {
            get { return AudioSystem.Instance.VolumeSound; }

            set { AudioSystem.Instance.VolumeSound = value; }
        }

        protected override void OnValueChanged()
        {
            AudioSystem.PlaySound<SoundUI>(SoundUI.MenuItemFocused);
        }
    }
}
