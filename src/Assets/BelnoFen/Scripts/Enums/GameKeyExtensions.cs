using Assets.BelnoFen.Scripts.Helpers;

namespace Assets.BelnoFen.Scripts.Enums
{
    public static class GameKeyExtensions
    {
        /// <summary>The game key's name in the current language (its UILocalizationKeys.GameKey_* text).</summary>
        public static string GetLocalized(this GameKey gameKey)
        {
            return LocalizeAttribute.GetLocalized(gameKey);
        }
    }
}
