// What the game's first scene holds, built as the Unity player would load it: the text styles manager with
// one font slot per font of a language and one style per text style id, the fonts its languages name
// (fonts are engine assets: blank placeholders registered with Resources), and the object holding Main.
using System;
using System.Linq;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;

namespace Dinocide.Host
{
    public static class FirstScene
    {
        private static readonly string[] FontNames = { "Dinocide-Regular", "Dinocide-Mono" };

        public static void Build()
        {
            foreach (var fontName in FontNames)
            {
                Resources.Register("Fonts/" + fontName, new Font { name = fontName });
            }

            var stylesObject = new GameObject("AtomicTextStyles");
            stylesObject.SetActive(false);
            var styles = stylesObject.AddComponent<AtomicTextStylesManager>();
            styles.FontStyles = Enum.GetValues(typeof(AtomicFontStyleId)).Cast<AtomicFontStyleId>()
                                    .Select(id => new AtomicFontStyleSet { FontStyleId = id })
                                    .ToArray();
            styles.Styles = Enum.GetValues(typeof(AtomicTextStyleId)).Cast<AtomicTextStyleId>()
                                .Select(id => new AtomicTextStyleSet { StyleId = id, FontSize = 16 })
                                .ToArray();
            stylesObject.SetActive(true);

            new GameObject("Main").AddComponent<Main>();
        }
    }
}
