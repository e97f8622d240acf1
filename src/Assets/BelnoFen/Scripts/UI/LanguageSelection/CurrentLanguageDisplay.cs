using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.Utilities;

using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.LanguageSelection
{
    [RequireComponent(typeof(Text))]
    public class CurrentLanguageDisplay : MonoBehaviour
    {
        public bool IsDisplayFullLanguageTitle;

        private Text cachedText;

        private Font defaultFont;

        private GameEngine.Common.Xml.XmlDataObjects.Localization.XmlLanguageDefinition lastLanguageXmlDefinition;

        private void Awake()
        {
            this.cachedText = this.GetComponent<Text>();
            this.defaultFont = this.cachedText.font;
        }

        private void Update()
        {
            if (Global.Localization.CurrentLanguageXmlDefinition == this.lastLanguageXmlDefinition)
            {
                return;
            }

            this.lastLanguageXmlDefinition = Global.Localization.CurrentLanguageXmlDefinition;

            string title = this.lastLanguageXmlDefinition.Title;

            if (!this.IsDisplayFullLanguageTitle)
            {
                int indexOfSpace = title.IndexOf(' ');
                if (indexOfSpace > -1)
                {
                    title = title.Substring(0, indexOfSpace);
                }
            }

            this.cachedText.text = title.ToUpperInvariant();

            GameEngine.Common.Xml.XmlDataObjects.Localization.XmlFontDefinition xmlFontDefinition = this.lastLanguageXmlDefinition.Fonts.FirstOrDefault();

            Font font;
            if (!AtomicTextStylesManager.GetFontForXmlDefinition(xmlFontDefinition, out font))
            {
                font = this.defaultFont;
            }

            this.cachedText.font = font;
        }
    }
}
