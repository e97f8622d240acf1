/*
 * Three named queue modes, with no behaviour of their own.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    public enum AudioQueueMode
    {
        NoQueue,

        PlayNext,

        PlayLast
    }
}
