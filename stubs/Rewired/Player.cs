// Stand-in for Rewired.Player (the Rewired input plug-in), written for this project; not Rewired's code.
// A player of the game, declared by the host or a test (ReInput.players.AddPlayer): it owns the joysticks assigned to it
// and their maps, and answers whether an action is active through those maps.
using System.Linq;

namespace Rewired
{
    public sealed partial class Player
    {
        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name;
            this.controllers = new ControllerHelper();
        }

        internal int id { get; private set; }

        internal string name { get; private set; }

        public ControllerHelper controllers { get; private set; }

        /// <summary>Whether the action (by name) is pressed in the current frame through any of the player's maps.</summary>
        public bool GetButton(string actionName)
        {
            var action = ReInput.mapping.GetAction(actionName);
            if (action == null)
            {
                return false;
            }

            return this.controllers.maps.GetAllMaps()
                       .SelectMany(m => m.AllMaps)
                       .Any(m => m.actionId == action.id && m.IsActive());
        }
    }
}
