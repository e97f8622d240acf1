namespace Assets.BelnoFen.GameEngine.Common.Unity.Utilities
{
    using System.Globalization;
    using Assets.BelnoFen.Scripts;

    /// <summary>
    /// Detects the language of the system (see <see cref="Global.SystemLanguage" />): the culture the system is set to,
    /// as the thread's own culture is set to invariant before.
    /// </summary>
    public static class SystemLanguageUtility
    {
        public static void SetupSystemLanguage()
        {
            var name = CultureInfo.InstalledUICulture.Name;
            Global.SystemLanguage = name.Length > 0 ? name.ToLowerInvariant().Replace("-", "_") : "en_us";
        }
    }
}
