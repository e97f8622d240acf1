/*
 * Holds a single fixed localization text; Text returns it unchanged.
 */
namespace Assets.BelnoFen.GameEngine.Common.Localization.Entries
{
    public class LocalizationTextEntry : BaseLocalizationEntry
    {
        public readonly string EntryText;

        public LocalizationTextEntry(string entryText)
        {
            this.EntryText = entryText;
        }

        public override string Text
        {
            get
            {
                return this.EntryText;
            }
        }

        public override string GetEditableText()
        {
            // Only double quotes get a backslash in front; other characters, including existing
            // backslashes, are left as they are.
            return Text.Replace("\"", "\\\"");
        }

        public override string ToString()
        {
            return string.Format("Text: {0}", Text);
        }
    }
}
