/*
 * Language definition read from the <data> section that follows the common header. The <data>
 * element is required, while a missing base_language leaves BaseLanguages null and missing fonts
 * give an empty array.
 */
using System;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml.Validation;

namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization
{
    /// <summary>
    /// String definition as parsed from Xml.
    /// </summary>
    public class XmlLanguageDefinition : BaseXmlObject
    {
        [XmlAllowNullValue]
        public readonly string[] BaseLanguages;

        public readonly XmlFontDefinition[] Fonts;

        public readonly string LanguageID;

        public XmlLanguageDefinition(XElementWrapper xEl)
            : base(xEl)
        {
            // Drops the first nine characters, the length of "language.", without checking them,
            // so "language.English" becomes "english"; a shorter ID makes Remove throw.
            this.LanguageID = this.ID.Remove(0, "language.".Length).ToLowerInvariant();
            var data = xEl.Element("data");
            var xBaseLanguage = data.Element("base_language");
            if (xBaseLanguage != null
                && xBaseLanguage.Value.Length > 0)
            {
                // Entries are split on ';' or ',' with empty ones dropped, then reversed, so
                // "en;de" gives ["de", "en"].
                this.BaseLanguages = xBaseLanguage.Value.Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries);
                Array.Reverse(this.BaseLanguages);
            }

            this.Fonts = this.ParseFonts(data.Element("fonts"));
        }

        private XmlFontDefinition[] ParseFonts(XElementWrapper xFonts)
        {
            if (xFonts == null)
            {
                return new XmlFontDefinition[0];
            }

            return xFonts.Elements().Select(el => new XmlFontDefinition(el)).ToArray();
        }
    }
}
