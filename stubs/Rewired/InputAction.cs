// Stand-in for Rewired.InputAction (the Rewired input plug-in), written for this project; not Rewired's code.
// An action of the game (Jump_C, Left...) that controller elements are mapped to; the host or a test declares them.
namespace Rewired
{
    public sealed class InputAction
    {
        internal InputAction(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; private set; }

        public string name { get; private set; }
    }
}
