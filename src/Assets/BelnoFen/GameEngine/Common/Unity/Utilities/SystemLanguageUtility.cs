namespace Assets.BelnoFen.GameEngine.Common.Unity.Utilities
{
    using System.Globalization;
    using Assets.BelnoFen.Scripts;

    // the system's own culture: the thread's culture is set to invariant before
    public static class SystemLanguageUtility
    {
        public static void SetupSystemLanguage()
        {
            var name = CultureInfo.InstalledUICulture.Name;
            Global.SystemLanguage = name.Length > 0 ? name.ToLowerInvariant().Replace("-", "_") : "en_us";
        }
    }
}
