/*
 * Lets a control report and set whether it currently has focus.
 */
namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public interface IAtomicFocusableControl
    {
        bool IsFocused { get; set; }
    }
}
