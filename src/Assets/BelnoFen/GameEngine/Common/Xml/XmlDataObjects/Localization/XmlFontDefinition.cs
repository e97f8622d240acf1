using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;

namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization
{
    /// <summary>
    /// Font a language uses for a text style, as written in the language definition:
    /// &lt;font&gt;&lt;style_id&gt;Regular&lt;/style_id&gt;&lt;name&gt;FontName&lt;/name&gt;&lt;font_style&gt;Normal&lt;/font_style&gt;&lt;/font&gt;
    /// </summary>
    public class XmlFontDefinition
    {
        /// <summary>
        /// Name of the font resource (loaded from "Fonts/" + name).
        /// </summary>
        public readonly string FontName;

        public readonly FontStyle FontStyle;

        public readonly AtomicFontStyleId StyleId;

        public XmlFontDefinition(XElementWrapper xEl)
        {
            this.StyleId = xEl.Element("style_id").ToEnum<AtomicFontStyleId>();
            this.FontName = xEl.Element("name").Value.Trim();
            this.FontStyle = xEl.Element("font_style").ToEnumWithDefault(FontStyle.Normal);
        }
    }
}
