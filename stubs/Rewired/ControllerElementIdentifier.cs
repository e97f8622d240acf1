// Stand-in for Rewired.ControllerElementIdentifier (the Rewired input plug-in), written for this project; not Rewired's code.
// One element (an axis or a button) of a controller: its id, its name and, for an axis, the names of its two halves.
namespace Rewired
{
    public sealed class ControllerElementIdentifier
    {
        public ControllerElementIdentifier(
            int id,
            string name,
            ControllerElementType elementType,
            string positiveName = null,
            string negativeName = null)
        {
            this.id = id;
            this.name = name;
            this.elementType = elementType;
            this.PositiveName = string.IsNullOrEmpty(positiveName) ? name + " +" : positiveName;
            this.NegativeName = string.IsNullOrEmpty(negativeName) ? name + " -" : negativeName;
        }

        public int id { get; private set; }

        public string name { get; private set; }

        public ControllerElementType elementType { get; private set; }

        internal string PositiveName { get; private set; }

        internal string NegativeName { get; private set; }
    }
}
