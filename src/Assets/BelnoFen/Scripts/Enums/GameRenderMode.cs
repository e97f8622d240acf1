namespace Assets.BelnoFen.Scripts.Enums
{
    /// <summary>
    /// How the picture fills a fullscreen display. The options switcher selects a mode by its value and
    /// shows selection 1 in windowed mode, where the mode is always Normal: so Normal is 1.
    /// </summary>
    public enum GameRenderMode
    {
        Blurred = 0,
        Normal = 1,
        Stretched = 2
    }
}
