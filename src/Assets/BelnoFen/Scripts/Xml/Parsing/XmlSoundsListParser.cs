/*
 * Plugs sound lists into the generic BaseXmlParser by giving it the provider, the sounds data
 * folder from VirtualDataPaths, and a factory that builds an XmlSoundsList from each wrapped
 * element.
 */
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Xml.Sounds;

namespace Assets.BelnoFen.Scripts.Xml.Parsing
{
    public class XmlSoundsListParser : BaseXmlParser<XmlSoundsList, XmlDataProvider>
    {
        public XmlSoundsListParser(XmlDataProvider provider)
            : base(provider)
        {
        }

        protected override string DataFolder
        {
            get { return VirtualDataPaths.SoundsPath; }
        }

        protected override XmlSoundsList ParseXml(XElementWrapper el)
        {
            return new XmlSoundsList(el);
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
