/*
 * Exception carrying a message plus the wrapper of the element it concerns, so reports can show
 * the element path and line.
 */
namespace Assets.BelnoFen.GameEngine.Common.Xml.Exceptions
{
    public class XElementException : BaseXElementException
    {
        public XElementException(string message, XElementWrapper xElementWrapper)
            : base(message, xElementWrapper)
        {
        }

        public string Name { get; private set; }
    }
}
