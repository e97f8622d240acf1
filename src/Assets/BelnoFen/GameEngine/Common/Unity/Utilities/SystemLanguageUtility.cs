namespace Assets.BelnoFen.GameEngine.Common.Unity.Utilities
{
    using Assets.BelnoFen.Scripts;

    /// <summary>
    /// Detects the language of the system (see <see cref="Global.SystemLanguage" />).
    /// </summary>
    public static class SystemLanguageUtility
    {
        public static void SetupSystemLanguage()
        {
            Global.SetupSystemLanguage();
        }
    }
}
