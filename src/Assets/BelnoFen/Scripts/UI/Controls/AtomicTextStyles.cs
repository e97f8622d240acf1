/*
 * Holds the serialized font styles and text styles in a scene singleton and indexes them by id for
 * static lookup. The dictionaries are rebuilt in OnEnable and after localization replaces fonts. A
 * text style refers to its font style by id, and GetFont resolves that id on every use. Replacing
 * a font set therefore changes every text style that uses it on its next Refresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization;
using static Assets.BelnoFen.Scripts.Global;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    [ExecuteInEditMode]
    public class AtomicTextStylesManager : SceneSingleton<AtomicTextStylesManager>
    {
        public AtomicFontStyleSet[] FontStyles;

        public AtomicTextStyleSet[] Styles;

        private Dictionary<AtomicFontStyleId, AtomicFontStyleSet> fontsDictionary;

        private Dictionary<AtomicTextStyleId, AtomicTextStyleSet> stylesDictionary;

        public static bool GetFontForXmlDefinition(XmlFontDefinition xmlFont, out Font font)
        {
            // Loads from a Fonts folder under Resources; a FontName of "X" loads "Fonts/X". A
            // missing font is logged and gives false.
            font = Resources.Load<Font>("Fonts/" + xmlFont.FontName);
            if (font == null)
            {
                Global.Logger.Write("Font not found: " + xmlFont.FontName, LogSeverity.Error);
                return false;
            }

            return true;
        }

        public static AtomicFontStyleSet GetFontSet(AtomicFontStyleId fontStyleId)
        {
            // Throws on an unknown id. It also throws before OnEnable has built the dictionary.
            return SceneSingleton<AtomicTextStylesManager>.Instance.fontsDictionary[fontStyleId];
        }

        public static AtomicTextStyleSet GetStyleSet(AtomicTextStyleId styleId)
        {
            return SceneSingleton<AtomicTextStylesManager>.Instance.stylesDictionary[styleId];
        }

        public void SetupFontsFromLocalization(XmlFontDefinition[] xmlFontDefinitions)
        {
            for (var i = 0; i < xmlFontDefinitions.Length; i++)
            {
                var xmlFont = xmlFontDefinitions[i];
                Font font;
                // Only font styles already in FontStyles can be replaced. Definitions with an
                // unknown StyleId, or whose font is missing, leave the array unchanged. When two
                // definitions share a StyleId, the later one wins.
                var index = Array.FindIndex(this.FontStyles, s => s.FontStyleId == xmlFont.StyleId);
                if (index < 0 || !GetFontForXmlDefinition(xmlFont, out font))
                {
                    continue;
                }

                this.FontStyles[index] = new AtomicFontStyleSet
                {
                    FontStyleId = xmlFont.StyleId,
                    Font = font,
                    FontStyle = xmlFont.FontStyle
                };
            }

            // Without this rebuild, lookups would still return the old font sets.
            this.RebuildDictionaries();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.RebuildDictionaries();
        }

        /// <summary>
        /// Calls to this method are removed outside the Unity editor build.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        private static void ValidateInstance()
        {
            if (SceneSingleton<AtomicTextStylesManager>.Instance == null)
            {
                throw new Exception($"{typeof(AtomicTextStylesManager).Name} don't have instance");
            }
        }

        private void RebuildDictionaries()
        {
            // Null arrays are replaced with empty ones so that ToDictionary gets a sequence.
            if (this.Styles == null)
            {
                this.Styles = new AtomicTextStyleSet[0];
            }

            if (this.FontStyles == null)
            {
                this.FontStyles = new AtomicFontStyleSet[0];
            }

            // ToDictionary throws on a duplicate id, so each StyleId and each FontStyleId must
            // appear only once.
            this.stylesDictionary = this.Styles.ToDictionary(s => s.StyleId);
            this.fontsDictionary = this.FontStyles.ToDictionary(s => s.FontStyleId);
        }
    }

    [Serializable]
    public struct AtomicTextStyle
    {
        public AtomicFontStyleId FontStyleId;

        public Color ShadowColor;

        public Color TextColor;

        public AtomicFontStyleSet GetFont()
        {
            return AtomicTextStylesManager.GetFontSet(this.FontStyleId);
        }
    }

    [Serializable]
    public struct AtomicTextStyleSet
    {
        public AtomicTextStyle ActiveStyle;

        public int FontSize;

        public AtomicTextStyle InactiveStyle;

        public AtomicTextStyleId StyleId;

        public AtomicTextStyle GetCurrentStyle(bool isSelected)
        {
            // Focused controls get ActiveStyle; unfocused ones get InactiveStyle.
            return isSelected ? this.ActiveStyle : this.InactiveStyle;
        }
    }
}
