/*
 * Loads the language definitions under a localization data folder through
 * XmlLanguagesDefinitionsParser and exposes them by key in Languages. The base class's Reload runs
 * in the constructor, and ReloadData replaces Languages with a fresh parse, collecting errors and
 * warnings in new lists.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.Parsing;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization;

namespace Assets.BelnoFen.GameEngine.Common.Localization
{
    public class XmlLanguagesProvider : BaseXmlDataProvider
    {
        private readonly string localizationDataFolderPath;

        public XmlLanguagesProvider(string localizationDataFolderPath, XmlFilesProvider xmlFilesProvider)
            : base(xmlFilesProvider)
        {
            this.localizationDataFolderPath = localizationDataFolderPath;

            // Called last so that localizationDataFolderPath is already set when parsing reads it.
            this.Reload();
        }

        public IDictionary<string, XmlLanguageDefinition> Languages { get; private set; }

        protected override List<BaseXmlObject> ReloadData(out IList<string> err, out IList<string> warns)
        {
            err = new List<string>();
            warns = new List<string>();

            this.Languages = new XmlLanguagesDefinitionsParser(this, this.localizationDataFolderPath)
                             .Parse(this.xmlFilesProvider, err, warns);

            // Returns the same definitions as base XML objects for the base provider's use, while
            // Languages keeps the typed dictionary.
            return this.Languages.Values.Cast<BaseXmlObject>()
                       .ToList();
        }
    }
}
