// Stand-in for Rewired.Player.ControllerHelper (the Rewired input plug-in), written for this project; not Rewired's code.
// The controllers assigned to a player, and their maps.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public sealed partial class Player
    {
        public sealed partial class ControllerHelper
        {
            private readonly List<Joystick> joysticks = new List<Joystick>();

            internal ControllerHelper()
            {
                this.maps = new MapHelper(this);
            }

            public IList<Joystick> Joysticks
            {
                get { return this.joysticks.AsReadOnly(); }
            }

            public int joystickCount
            {
                get { return this.joysticks.Count; }
            }

            public MapHelper maps { get; private set; }

            internal void AddJoystick(Joystick joystick, ControllerMap defaultMap)
            {
                this.joysticks.Add(joystick);
                this.maps.AddMap(defaultMap.CopyFor(joystick));
            }

            internal void RemoveJoystick(Joystick joystick)
            {
                this.joysticks.Remove(joystick);
                this.maps.RemoveMapsOf(joystick);
            }

            /// <summary>
            /// This stub looks up only joysticks and gives null for any other type, while Rewired
            /// also returns the player's other assigned controllers.
            /// </summary>
            internal Controller GetController(ControllerType controllerType, int controllerId)
            {
                return controllerType == ControllerType.Joystick
                           ? this.joysticks.FirstOrDefault(j => j.id == controllerId)
                           : null;
            }
        }
    }
}
