namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    /// <summary>
    /// How a music track enters and leaves: at once or with a fade.
    /// </summary>
    public enum MusicTranslationMode
    {
        NoTranslation,

        Fade
    }
}
