/*
 * Lists the game's logical input actions, each tagged with the localization key of its display
 * name; GameInput gives each one two default keyboard keys.
 */
using Assets.BelnoFen.Scripts.Helpers;

namespace Assets.BelnoFen.Scripts.Enums
{
    /// <summary>Each name is also the name of its Rewired action.</summary>
    public enum GameKey
    {
        /// <summary>
        /// Explicit values keep each key's number fixed even if members are reordered.
        /// </summary>
        [Localize(UILocalizationKeys.GameKey_Left)]
        Left = 0,

        [Localize(UILocalizationKeys.GameKey_Right)]
        Right = 1,

        [Localize(UILocalizationKeys.GameKey_Up)]
        Up = 2,

        [Localize(UILocalizationKeys.GameKey_Down)]
        Down = 3,

        [Localize(UILocalizationKeys.GameKey_Ability_A)]
        Ability_A = 4,

        [Localize(UILocalizationKeys.GameKey_Attack_B)]
        Attack_B = 5,

        [Localize(UILocalizationKeys.GameKey_Jump_C)]
        Jump_C = 6,

        [Localize(UILocalizationKeys.GameKey_Start)]
        Start = 7,

        [Localize(UILocalizationKeys.GameKey_Screenshot)]
        Screenshot = 8
    }
}
