// Stand-in for Rewired.ReInput.ControllerHelper (the Rewired input plug-in), written for this project; not Rewired's code.
// The joysticks connected now: the host or a test connects and disconnects them; a new joystick goes to the first
// player without one, with a copy of the default joystick map, and the connected/disconnected events are sent.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public static partial class ReInput
    {
        public sealed class ControllerHelper
        {
            private readonly List<Joystick> joysticks = new List<Joystick>();

            private int nextJoystickId;

            internal ControllerHelper()
            {
            }

            public int joystickCount
            {
                get { return this.joysticks.Count; }
            }

            /// <summary>Connects a joystick with the elements (host or test).</summary>
            public Joystick ConnectJoystick(IEnumerable<ControllerElementIdentifier> elementIdentifiers)
            {
                var joystick = new Joystick(this.nextJoystickId++, elementIdentifiers);
                this.joysticks.Add(joystick);

                var player = players.AllPlayers.FirstOrDefault(p => p.controllers.joystickCount == 0);
                if (player != null)
                {
                    player.controllers.AddJoystick(joystick, mapping.DefaultJoystickMap);
                }

                OnControllerConnected(joystick);
                return joystick;
            }

            /// <summary>Disconnects a joystick (host or test): it leaves its player with its maps.</summary>
            public void DisconnectJoystick(Joystick joystick)
            {
                if (!this.joysticks.Remove(joystick))
                {
                    return;
                }

                foreach (var player in players.AllPlayers)
                {
                    player.controllers.RemoveJoystick(joystick);
                }

                OnControllerDisconnected(joystick);
            }
        }
    }
}
