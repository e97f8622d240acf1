namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    /// <summary>
    /// Where a new music track goes: instead of the whole queue, before the queued tracks, or after them.
    /// </summary>
    public enum AudioQueueMode
    {
        NoQueue,

        PlayNext,

        PlayLast
    }
}
