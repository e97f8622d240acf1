// Stand-in for Rewired.ReInput.MappingHelper (the Rewired input plug-in), written for this project; not Rewired's code.
// The actions of the game, found by id or by name, and the default map that a newly connected joystick gets.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public static partial class ReInput
    {
        public sealed class MappingHelper
        {
            private readonly List<InputAction> actions = new List<InputAction>();

            internal MappingHelper()
            {
                this.DefaultJoystickMap = new ControllerMap(ControllerType.Joystick, null);
            }

            /// <summary>The bindings each new joystick starts with; the host or a test fills it with CreateElementMap.</summary>
            public ControllerMap DefaultJoystickMap { get; private set; }

            /// <summary>Declares an action (host or test), as the game's input manager data does.</summary>
            public InputAction AddAction(int actionId, string name)
            {
                var action = new InputAction(actionId, name);
                this.actions.RemoveAll(a => a.id == actionId);
                this.actions.Add(action);
                return action;
            }

            /// <summary>The action with the id, or null.</summary>
            public InputAction GetAction(int actionId)
            {
                return this.actions.FirstOrDefault(a => a.id == actionId);
            }

            /// <summary>The action with the name, or null.</summary>
            public InputAction GetAction(string name)
            {
                return this.actions.FirstOrDefault(a => a.name == name);
            }
        }
    }
}
