// Stand-in for Rewired.InputActionEventData (the Rewired input plug-in), written for this project; not Rewired's code.
// The data of an input event that Rewired hands to a listener; the game only keeps one (no member of it is read).
namespace Rewired
{
    public struct InputActionEventData
    {
    }
}
