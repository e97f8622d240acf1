namespace Assets.BelnoFen.Scripts
{
    public static class UnitConstants
    {
        /// <summary>
        /// Length of one frame at 60 frames per second, in seconds.
        /// </summary>
        public const float FrameDurationAt60Fps = 1f / 60f;
    }
}
