/*
 * Reads one font entry from XML: the style id and font name are required, and the font style falls
 * back to Normal when absent or blank.
 */
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;

namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization
{
    public class XmlFontDefinition
    {
        public readonly string FontName;

        public readonly FontStyle FontStyle;

        public readonly AtomicFontStyleId StyleId;

        public XmlFontDefinition(XElementWrapper xEl)
        {
            // An unknown style id throws with the list of known ids.
            this.StyleId = xEl.Element("style_id").ToEnum<AtomicFontStyleId>();
            this.FontName = xEl.Element("name").Value.Trim();
            this.FontStyle = xEl.Element("font_style").ToEnumWithDefault(FontStyle.Normal);
        }
    }
}
