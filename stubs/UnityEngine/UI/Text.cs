// Stand-in for UnityEngine.UI.Text, written for this project (Dinocide scripts on .NET); not Unity's code.
// A UI label: holds the string it shows and the font, style and alignment it shows it with.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string textValue = string.Empty;

        public string text
        {
            get { return this.textValue; }
            set { this.textValue = value ?? string.Empty; }
        }

        public Font font { get; set; }

        public int fontSize { get; set; } = 14;

        public FontStyle fontStyle { get; set; }

        public TextAnchor alignment { get; set; }
    }
}
