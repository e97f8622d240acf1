/*
 * Plugs the world map into the generic BaseXmlParser by giving it the provider, the "other" data
 * folder from VirtualDataPaths, and a factory that builds an XmlWorldMap from each element.
 */
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Xml.Other;

namespace Assets.BelnoFen.Scripts.Xml.Parsing
{
    public class XmlWorldMapParser : BaseXmlParser<XmlWorldMap, XmlDataProvider>
    {
        public XmlWorldMapParser(XmlDataProvider provider)
            : base(provider)
        {
        }

        protected override string DataFolder
        {
            get { return VirtualDataPaths.OtherPath; }
        }

        protected override XmlWorldMap ParseXml(XElementWrapper el)
        {
            return new XmlWorldMap(el);
        }

        /// <summary>
        /// Adds no check of its own and answers null for every object.
        /// </summary>
        protected override bool? SpecialFieldValidate(object obj)
        {
            return null;
        }
    }
}
