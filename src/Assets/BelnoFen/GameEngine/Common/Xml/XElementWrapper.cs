/*
 * Wraps an XElement so that a missing child is represented by a placeholder instead of null.
 * Parsing code can then chain lookups such as header.Element("id").Value and fail only when a
 * value is actually read. Every member that reads the element goes through CheckNotNull. That
 * check either throws XElementNotFoundException naming the missing child and its parent, or
 * records the wrapper in the static LastCheckedElement, which the parser uses to locate other
 * exceptions. The equality operators treat a placeholder as equal to null, so callers can still
 * test for a missing element with == null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Xml.Exceptions;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    public class XElementWrapper : IEquatable<XElementWrapper>
    {
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public readonly XElement XElement;

        /// <summary>
        /// Set only on placeholders: the name of the requested child and the wrapper of the
        /// existing parent it was requested from.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public readonly string XNullName;

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public readonly XElementWrapper XNullParent;

        public XElementWrapper(XElement xElement)
        {
            this.XElement = xElement;
        }

        private XElementWrapper()
        {
        }

        /// <summary>
        /// The parent passed in always wraps a real element, since Element calls CheckNotNull on it
        /// before creating a placeholder.
        /// </summary>
        private XElementWrapper(string xNullName, XElementWrapper nullParent)
        {
            this.XNullName = xNullName;
            this.XNullParent = nullParent;
        }

        /// <summary>
        /// Static and shared by all wrappers; updated on each successful CheckNotNull and reset by
        /// the parser around each file.
        /// </summary>
        public static XElementWrapper LastCheckedElement { get; set; }

        public bool HasElements
        {
            get
            {
                this.CheckNotNull();
                return this.XElement.HasElements;
            }
        }

        public string Name
        {
            get
            {
                this.CheckNotNull();
                return this.XElement.Name.LocalName;
            }
        }

        public string Value
        {
            get
            {
                this.CheckNotNull();
                return this.XElement.Value;
            }
        }

        public IXmlLineInfo XmlLineInfo
        {
            get { return this.XElement; }
        }

        /// <summary>
        /// Builds the chain of local names from the document root down to this element, for example
        /// "item &gt; header &gt; id"; a placeholder gives "path unknown".
        /// </summary>
        public string XmlPath
        {
            get
            {
                if (this.XElement == null)
                {
                    return "path unknown";
                }

                var path = new List<string>();

                var node = this.XElement;
                while (node != null)
                {
                    path.Add(node.Name.LocalName);
                    node = node.Parent;
                }

                path.Reverse();
                return path.GetJoinedString(" > ");
            }
        }

        /// <summary>
        /// For a missing child this returns a placeholder rather than null; reading that
        /// placeholder later throws with this wrapper as the parent.
        /// </summary>
        public XElementWrapper Element(string name)
        {
            this.CheckNotNull();

            var element = this.XElement.Element(name);
            return element != null
                       ? new XElementWrapper(element)
                       : new XElementWrapper(name, this);
        }

        /// <summary>
        /// Iterator method, so CheckNotNull only runs when enumeration starts, not when the method
        /// is called.
        /// </summary>
        public IEnumerable<XElementWrapper> Elements()
        {
            this.CheckNotNull();

            foreach (var xEl in this.XElement.Elements())
            {
                yield return new XElementWrapper(xEl);
            }
        }

        public IEnumerable<XElementWrapper> Elements(string name)
        {
            this.CheckNotNull();

            foreach (var xEl in this.XElement.Elements(name))
            {
                yield return new XElementWrapper(xEl);
            }
        }

        public bool Equals(XElementWrapper other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(this.XElement, other.XElement);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((XElementWrapper)obj);
        }

        public override int GetHashCode()
        {
            return this.XElement == null ? 0 : this.XElement.GetHashCode();
        }

        private void CheckNotNull()
        {
            if (this.XElement == null)
            {
                throw new XElementNotFoundException(this.XNullName, this.XNullParent);
            }

            LastCheckedElement = this;
        }

        /// <summary>
        /// A null reference and a placeholder compare equal to each other and to null, while two
        /// real wrappers compare by their XElement.
        /// </summary>
        public static bool operator ==(XElementWrapper el1, XElementWrapper el2)
        {
            if ((ReferenceEquals(el1, null) || el1.XElement == null))
            {
                return (ReferenceEquals(el2, null) || el2.XElement == null);
            }

            if (el2 == null)
            {
                return false;
            }

            return el1.XElement.Equals(el2.XElement);
        }

        public static bool operator !=(XElementWrapper el1, XElementWrapper el2)
        {
            return !(el1 == el2);
        }
    }
}
