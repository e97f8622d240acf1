namespace Assets.BelnoFen.Scripts.Enums.Config
{
    /// <summary>
    /// All game settings.
    /// </summary>
    public enum GameSetting
    {
        /// <summary>
        /// As the only member, Input is also the enum's default value.
        /// </summary>
        Input = 0
    }
}
