/*
 * Holds several alternative texts for one localization key, as produced by a quoted list in a
 * localization file.
 */
namespace Assets.BelnoFen.GameEngine.Common.Localization.Entries
{
    using System;
    using System.Text;

    using Assets.BelnoFen.GameEngine.Common.Extensions;

    public class LocalizationTextCollectionEntry : BaseLocalizationEntry
    {
        public readonly string[] TextEntries;

        public LocalizationTextCollectionEntry(string[] textEntries)
        {
            // Null and empty arrays are rejected, so TextEntries always has at least one item.
            if (textEntries == null || textEntries.Length == 0)
            {
                throw new Exception("No text entries provided!");
            }

            TextEntries = textEntries;
        }

        public override string Text
        {
            get
            {
                // Each read goes through the TakeByRandom extension over TextEntries.
                return TextEntries.TakeByRandom();
            }
        }

        public override string GetEditableText()
        {
            var result = new StringBuilder();
            var writeAppend = false;
            foreach (string textEntry in TextEntries)
            {
                if (writeAppend)
                {
                    result.Append(",").Append(Environment.NewLine);
                }

                // Each entry is wrapped in quotes with its inner quotes escaped, and entries are
                // joined by a comma and a line break, e.g. entries a and b"c give "a", a line
                // break, then "b\"c".
                result.Append('"').Append(textEntry.Replace("\"", "\\\"")).Append('"');
                writeAppend = true;
            }

            return result.ToString();
        }

        public override string ToString()
        {
            return GetEditableText();
        }
    }
}
