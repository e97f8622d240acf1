/*
 * Byte-backed text style ids whose values are assigned explicitly, not in declaration order.
 */
namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public enum AtomicTextStyleId : byte
    {
        MenuItem = 0,
        MenuSubItem = 4,
        MenuHeader = 2,
        DialogContent = 1,
        DialogButtons = 3,
        CampCountText = 5,
        ScreenNoticeText=6,
        MenuItemInactive=7,
        
        GameEndScreenHeader=8,
        GameEndScreenText=9,
        GameEndScreenExtraText=10,

        /// <summary>
        /// The byte backing limits every value to 0 through 255.
        /// </summary>
        Credits=200,
    }
}
