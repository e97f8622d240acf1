// Stand-in for Rewired.ControllerElementType (the Rewired input plug-in), written for this project; not Rewired's code.
namespace Rewired
{
    public enum ControllerElementType
    {
        Axis = 0,
        Button = 1
    }
}
