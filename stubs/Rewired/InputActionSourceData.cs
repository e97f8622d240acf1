// Stand-in for Rewired.InputActionSourceData (the Rewired input plug-in), written for this project; not Rewired's code.
// Where an action's value came from; the game only keeps one (no member of it is read).
namespace Rewired
{
    public struct InputActionSourceData
    {
    }
}
