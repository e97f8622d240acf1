using System;
using System.Xml;

namespace Assets.BelnoFen.GameEngine.Common.Xml.Exceptions
{
    /// <summary>
    /// Base for errors tied to one Xml element. XmlLineInfo and XmlPath read through
    /// XElementWrapper, so it must be set.
    /// </summary>
    public class BaseXElementException : Exception
    {
        /// <summary>
        /// Takes no message. Subclasses using this constructor override Message themselves.
        /// </summary>
        protected BaseXElementException(XElementWrapper xElementWrapper)
        {
            this.XElementWrapper = xElementWrapper;
        }

        protected BaseXElementException(string message, XElementWrapper xElementWrapper)
            : base(message)
        {
            this.XElementWrapper = xElementWrapper;
        }

        public XElementWrapper XElementWrapper { get; set; }

        /// <remarks>
        /// No need to check for <see cref="XElementWrapper"/>, since exception could be wrapped into BaseXElementException
        /// only from methods with <see cref="XElementWrapper" />
        /// </remarks>
        public IXmlLineInfo XmlLineInfo { get { return this.XElementWrapper.XmlLineInfo; } }

        /// <remarks>
        /// No need to check for <see cref="XElementWrapper" />, since exception could be wrapped into BaseXElementException
        /// only from methods with <see cref="XElementWrapper" />
        /// </remarks>
        public string XmlPath { get { return this.XElementWrapper.XmlPath; } }
    }
}
