/*
 * Handlers for the extras menu. The credits text is built once, in the static constructor, and
 * shown in a one-button message box restyled with the credits text style. The other handlers open
 * web pages whose addresses come from localization.
 */
using System.Text;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class ExtrasMenuController : MonoBehaviour
    {
        private static readonly string CreditsText;

        /// <summary>
        /// A static constructor runs once, before the first use of the type, so every credits
        /// window reuses the same string.
        /// </summary>
        static ExtrasMenuController()
        {
            var sb = new StringBuilder();
            sb.AppendLine("              Dinocide")
                .AppendLine()
                .AppendLine("        BelnoFen Studio")
                .AppendLine("Peter Hallam       -   Game designer, Producer")
                .AppendLine("Martin Olsen       -   Developer, Level Designer")
                .AppendLine("Oscar Lindqvist    -   Developer")
                .AppendLine("Tomas Rivera       -   Artist")
                .AppendLine("Daniel Whitford    -   PR Manager")
                .AppendLine()
                .AppendLine("       Freelance contributors")
                .AppendLine("Audio Partner      -   Sound")
                .AppendLine("Leo Carrington     -   Music")
                .AppendLine("Hugo Brandt        -   Trailer")
                .AppendLine()
                .AppendLine("       Localization")
                .AppendLine("Mira               -   French")
                .AppendLine("Jan de Vries       -   Dutch")
                .AppendLine("Carlos Ortega      -   Spanish")
                .AppendLine("Lukas Becker       -   German, Japanese")
                .AppendLine("Peter Hallam       -   Russian")
                .AppendLine("Daniel Whitford    -   Ukrainian")
                .AppendLine("Lingua Partners")
                .AppendLine("Example Corp.      - Italian, Swedish")
                .AppendLine("Mikko Virtanen &")
                .AppendLine("Oldschool Crew     - Finnish")
                .AppendLine()
                .AppendLine("       Special thanks")
                .AppendLine("Robert 'R.K.' Hale, Simon Frost,")
                .AppendLine("Nakamura, Lin Chen")
                .AppendLine()
                .AppendLine("     2016 (c) BelnoFen Studio");
            CreditsText = sb.ToString();
        }

        public void OpenCredits()
        {
            var confirmButtonText = Localizer.Get(UILocalizationKeys.CreditsWindow_Button_Close);
            // The arguments are the text, an empty positive action, a null negative action and a
            // custom positive label. The null negative action hides the second button. The one
            // remaining button carries the localized close text and only closes the box.
            var messageBox = AtomicMessagebox.ShowMessage(
                CreditsText,
                () => { },
                null,
                confirmButtonText);
            // Set after ShowMessage, so it overrides the prefab's alignment for this instance
            // only.
            messageBox.TextControl.alignment = TextAnchor.UpperLeft;
            var control = messageBox.TextControl.GetComponent<AtomicText>();
            control.StyleId = AtomicTextStyleId.Credits;
            // On a fresh instance, AtomicText's Start has not run yet, so this Refresh returns
            // early. The credits style still applies, because Start refreshes using the StyleId
            // assigned above.
            control.Refresh();
        }

        public void OpenDevelopersBlogWebsite()
        {
            // The address comes from localization, so each language can point to its own page.
            Application.OpenURL(Localizer.Get(UILocalizationKeys.Url_DevelopersBlog));
        }

        public void OpenVoidExpanseWebsite()
        {
            Application.OpenURL(Localizer.Get(UILocalizationKeys.Url_VoidExpanseWebsite));
        }

        public void OpenGameWebsite()
        {
            Application.OpenURL(Localizer.Get(UILocalizationKeys.Url_GameWebsite));
        }
    }
}
