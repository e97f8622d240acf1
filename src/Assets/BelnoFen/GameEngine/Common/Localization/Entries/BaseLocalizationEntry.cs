/*
 * Base type for localization values: Text is the displayed form, and GetEditableText is the form
 * used for editing.
 */
namespace Assets.BelnoFen.GameEngine.Common.Localization.Entries
{
    public abstract class BaseLocalizationEntry
    {
        public abstract string Text { get; }

        public abstract string GetEditableText();

        public override string ToString()
        {
            return string.Format("Text: {0}", this.Text);
        }
    }
}
