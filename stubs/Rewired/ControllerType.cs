// Stand-in for Rewired.ControllerType (the Rewired input plug-in), written for this project; not Rewired's code.
namespace Rewired
{
    public enum ControllerType
    {
        Joystick = 2
    }
}
