// Stand-in for Rewired.Pole (the Rewired input plug-in), written for this project; not Rewired's code.
// Which way an element pushes its action: the positive or the negative side.
namespace Rewired
{
    public enum Pole
    {
        Positive = 0,
        Negative = 1
    }
}
