// Stand-in for Rewired.ControllerStatusChangedEventArgs (the Rewired input plug-in), written for this project; not Rewired's code.
// What ReInput's ControllerConnectedEvent / ControllerDisconnectedEvent tell: which controller came or went.
namespace Rewired
{
    public sealed class ControllerStatusChangedEventArgs
    {
        public ControllerStatusChangedEventArgs(string name, int controllerId, ControllerType controllerType)
        {
            this.name = name;
            this.controllerId = controllerId;
            this.controllerType = controllerType;
        }

        public string name { get; private set; }

        public int controllerId { get; private set; }

        public ControllerType controllerType { get; private set; }
    }
}
