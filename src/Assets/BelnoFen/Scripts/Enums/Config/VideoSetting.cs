/*
 * Keys for the screen mode and render mode settings, numbered explicitly.
 */
namespace Assets.BelnoFen.Scripts.Enums.Config
{
    public enum VideoSetting
    {
        ScreenMode = 0,
        RenderMode = 1
    }
}
