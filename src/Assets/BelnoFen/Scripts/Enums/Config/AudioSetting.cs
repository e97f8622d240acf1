/*
 * Keys for the three volume settings, numbered explicitly from zero.
 */
namespace Assets.BelnoFen.Scripts.Enums.Config
{
    public enum AudioSetting
    {
        VolumeMaster = 0,
        VolumeSound = 1,
        VolumeMusic = 2
    }
}
