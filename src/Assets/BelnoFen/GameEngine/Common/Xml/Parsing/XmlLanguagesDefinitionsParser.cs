/*
 * Parser for language definition files. The folder is supplied at construction, and each document
 * root becomes an XmlLanguageDefinition. SpecialFieldValidate returns null, so every object goes
 * through the generic reflection check.
 */
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization;

namespace Assets.BelnoFen.GameEngine.Common.Xml.Parsing
{
    public class XmlLanguagesDefinitionsParser : BaseXmlParser<XmlLanguageDefinition, BaseXmlDataProvider>
    {
        private readonly string dataFolder;

        public XmlLanguagesDefinitionsParser(BaseXmlDataProvider provider, string dataFolder)
            : base(provider)
        {
            this.dataFolder = dataFolder;
        }

        protected override string DataFolder
        {
            get { return this.dataFolder; }
        }

        protected override XmlLanguageDefinition ParseXml(XElementWrapper el)
        {
            return new XmlLanguageDefinition(el);
        }

        protected override bool? SpecialFieldValidate(object obj)
        {
            return null;
        }
    }
}
