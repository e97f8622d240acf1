// Stand-in for Rewired.ControllerStatusChangedEventArgs (the Rewired input plug-in), written for this project; not Rewired's code.
// What ReInput's ControllerConnectedEvent / ControllerDisconnectedEvent pass; the game's handlers read nothing of it.
namespace Rewired
{
    public sealed class ControllerStatusChangedEventArgs
    {
    }
}
