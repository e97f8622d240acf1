using System;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    /// <summary>
    /// Numeric id given to every loaded XML object by its data provider (see <see cref="BaseXmlDataProvider.FindByXmlTypeId"/>).
    /// </summary>
    public sealed class XmlTypeId : IEquatable<XmlTypeId>
    {
        public readonly uint Id;

        public readonly Type ObjectType;

        public readonly string StringId;

        public XmlTypeId(uint id, BaseXmlObject xmlObject)
        {
            this.Id = id;
            this.ObjectType = xmlObject.GetType();
            this.StringId = xmlObject.ID;
        }

        public bool Equals(XmlTypeId other)
        {
            return !ReferenceEquals(other, null) && other.Id == this.Id;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as XmlTypeId);
        }

        public override int GetHashCode()
        {
            return (int)this.Id;
        }

        public override string ToString()
        {
            return $"{this.ObjectType.Name} \"{this.StringId}\" #{this.Id}";
        }
    }
}
