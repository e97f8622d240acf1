/*
 * Holds the length of one frame at 60 fps, about 0.0167 seconds.
 */
namespace Assets.BelnoFen.Scripts
{
    public static class UnitConstants
    {
        public const float FrameDurationAt60Fps = 1f / 60f;
    }
}
