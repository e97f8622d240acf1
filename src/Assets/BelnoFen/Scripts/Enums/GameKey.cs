using Assets.BelnoFen.Scripts.Helpers;

namespace Assets.BelnoFen.Scripts.Enums
{
    /// <summary>
    /// The keys of the game (a gamepad's d-pad, A/B/C buttons and Start, plus the screenshot key); each is bound to
    /// keyboard keys by GameInput and has the same name as its Rewired action for gamepads.
    /// </summary>
    public enum GameKey
    {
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
