/*
 * Holds a numeric id in a read-only field that the constructor sets once.
 */
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    public sealed class XmlTypeId
    {
        public readonly uint Id;

        public XmlTypeId(uint id, BaseXmlObject xmlObject)
        {
            this.Id = id;
        }
    }
}
