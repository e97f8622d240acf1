/*
 * Keys for the language and minimum log severity settings, numbered explicitly.
 */
namespace Assets.BelnoFen.Scripts.Enums.Config
{
    public enum MiscSetting
    {
        Language = 0,
        MinLogSeverity = 1
    }
}
