/*
 * Names interface sound effects for menus, dialogs, sliders, scrolling and the shop.
 */
namespace Assets.BelnoFen.Scripts.Enums.Sounds
{
    public enum SoundUI
    {
        MenuItemFocused,
        MenuItemPressed,
        DialogShown,
        DialogButtonPositivePressed,
        DialogButtonNegativePressed,
        SliderMoved,
        ScrollMoved,
        ShopBuyItem,
    }
}
