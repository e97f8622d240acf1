// Stand-in for Rewired.AxisRange (the Rewired input plug-in), written for this project; not Rewired's code.
// The part of an axis an element map reads: the whole axis or one half of it.
namespace Rewired
{
    public enum AxisRange
    {
        Full = 0,
        Positive = 1,
        Negative = 2
    }
}
