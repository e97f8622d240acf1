// Stand-in for Rewired.ReInput.PlayerHelper (the Rewired input plug-in), written for this project; not Rewired's code.
// The players of the game, found by id or by name.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public static partial class ReInput
    {
        public sealed class PlayerHelper
        {
            private readonly List<Player> allPlayers = new List<Player>();

            internal PlayerHelper()
            {
            }

            internal IEnumerable<Player> AllPlayers
            {
                get { return this.allPlayers.OrderBy(p => p.id); }
            }

            /// <summary>Declares a player (host or test), as the game's input manager data does.</summary>
            public Player AddPlayer(int playerId, string name)
            {
                var player = new Player(playerId, name);
                this.allPlayers.RemoveAll(p => p.id == playerId);
                this.allPlayers.Add(player);
                return player;
            }

            /// <summary>The player with the id, or null.</summary>
            public Player GetPlayer(int playerId)
            {
                return this.allPlayers.FirstOrDefault(p => p.id == playerId);
            }

            /// <summary>The player with the name, or null.</summary>
            public Player GetPlayer(string name)
            {
                return this.allPlayers.FirstOrDefault(p => p.name == name);
            }
        }
    }
}
