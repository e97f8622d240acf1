/*
 * Shows the closing screen when the scene starts: the cursor is hidden, a fixed congratulation
 * text is built and shown in a message box whose OK button loads the MainMenu scene, and the box's
 * text is then restyled.
 */
using System.Text;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.FinalScreen
{
    public class FinalScreen : MonoBehaviour
    {
        private void Start()
        {
            Cursor.visible = false;

            var messageBuilder = new StringBuilder();
            messageBuilder.AppendLine("Congratulations!")
                          .AppendLine(string.Empty)
                          .AppendLine("You just completed the demo version of Dinocide! We hope that you enjoyed that short experience and would like to get some more. In that case we welcome you to visit www.game-site.example to get your copy of the game!")
                          .AppendLine(string.Empty)
                          .AppendLine("Website:")
                          .AppendLine("         www.game-site.example")
                          .AppendLine("Developers blog:")
                          .AppendLine("         www.studio-blog.example");

            var message = messageBuilder.ToString();
            
            // ShowMessage returns the box, so its text alignment, InputDelay and text style can
            // still be adjusted after it is shown.
            var msgBox = AtomicMessagebox.ShowMessage(message, () => SceneManager.LoadScene("MainMenu"), null, 
                Localizer.Get(UILocalizationKeys.Button_OK));

            msgBox.TextControl.alignment = TextAnchor.UpperLeft;
            msgBox.InputDelay = 3;
            var text = msgBox.TextControl.GetComponent<AtomicText>();
            text.StyleId = AtomicTextStyleId.Credits;
            // Refresh runs after StyleId is changed so the text picks up the Credits style.
            text.Refresh();
        }
    }
}
