// Stand-in for Rewired.Joystick (the Rewired input plug-in), written for this project; not Rewired's code.
// A gamepad connected through ReInput.controllers.ConnectJoystick; the host or a test moves its axes and presses its buttons.
using System.Collections.Generic;

namespace Rewired
{
    public sealed class Joystick : Controller
    {
        internal Joystick(int id, IEnumerable<ControllerElementIdentifier> elementIdentifiers)
            : base(id, elementIdentifiers)
        {
        }

        public float GetAxisById(int elementIdentifierId)
        {
            return this.GetFrameValue(elementIdentifierId);
        }

        public bool GetButtonDownById(int elementIdentifierId)
        {
            return this.GetFrameValue(elementIdentifierId) >= PressThreshold
                   && this.GetPreviousFrameValue(elementIdentifierId) < PressThreshold;
        }

        /// <summary>Moves an axis to a value from -1 to 1 (host or test).</summary>
        public void SetAxisValue(int elementIdentifierId, float value)
        {
            this.SetElementValue(elementIdentifierId, value < -1f ? -1f : value > 1f ? 1f : value);
        }

        /// <summary>Presses or releases a button (host or test).</summary>
        public void SetButtonValue(int elementIdentifierId, bool isPressed)
        {
            this.SetElementValue(elementIdentifierId, isPressed ? 1f : 0f);
        }
    }
}
