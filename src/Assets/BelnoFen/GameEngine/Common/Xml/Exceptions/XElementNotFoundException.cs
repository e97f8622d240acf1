/*
 * Thrown when a placeholder for a missing child is read. It keeps the child's name and the
 * parent's wrapper, and its message is built from the name.
 */
namespace Assets.BelnoFen.GameEngine.Common.Xml.Exceptions
{
    public class XElementNotFoundException : BaseXElementException
    {
        public XElementNotFoundException(string name, XElementWrapper xElementWrapperParent)
            : base(xElementWrapperParent)
        {
            this.Name = name;
        }

        public override string Message
        {
            get { return $"Required child node \"{this.Name}\" not found"; }
        }

        public string Name { get; private set; }
    }
}
