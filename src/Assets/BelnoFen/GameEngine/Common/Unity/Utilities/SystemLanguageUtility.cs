namespace Assets.BelnoFen.GameEngine.Common.Unity.Utilities
{
    using Assets.BelnoFen.Scripts;

    public static class SystemLanguageUtility
    {
        public static void SetupSystemLanguage()
        {
            Global.SetupSystemLanguage();
        }
    }
}
