/*
 * Two named music transition modes, with no behaviour of their own.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    public enum MusicTranslationMode
    {
        NoTranslation,

        Fade
    }
}
