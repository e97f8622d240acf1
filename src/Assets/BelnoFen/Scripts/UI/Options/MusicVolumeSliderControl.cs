/*
 * Slider that reads and writes AudioSystem.Instance.VolumeMusic directly; OnValueChanged is empty,
 * so moving it plays no feedback sound.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class MusicVolumeSliderControl : BaseSliderControl
    {
        public override float CurrentValue
        {
            get { return AudioSystem.Instance.VolumeMusic; }

            set { AudioSystem.Instance.VolumeMusic = value; }
        }

        protected override void OnValueChanged()
        {
        }
    }
}
