/*
 * Splits an argument string at top-level commas, treating commas inside double quotes or square
 * brackets as part of an argument.
 */
namespace Assets.BelnoFen.GameEngine.Common.Localization
{
    using System.Collections.Generic;

    public static class FunctionArgsParser
    {
        public static List<string> ParseParameters(string argsText, bool trimQuotes)
        {
            var result = new List<string>();

            var startIndex = 0;
            var isInQuotes = false;
            var bracketsDepth = 0;

            // Remembers the previous character so that a quote or bracket preceded by a backslash
            // does not change the quote or bracket state.
            char prevChar = ' ';
            int length;
            for (length = 0; length < argsText.Length; length++)
            {
                var currentChar = argsText[length];
                switch (currentChar)
                {
                    case '[':
                        if (prevChar != '\\')
                        {
                            bracketsDepth++;
                        }

                        break;

                    case ']':
                        if (prevChar != '\\')
                        {
                            bracketsDepth--;
                        }

                        break;

                    case '"':
                        if (prevChar != '\\')
                        {
                            isInQuotes = !isInQuotes;
                        }

                        break;

                    case ',':
                        if (!isInQuotes && bracketsDepth == 0)
                        {
                            // Each part is trimmed, and with trimQuotes every leading and trailing
                            // double quote is removed too, e.g. a, "b,c", [d,e] gives a, b,c and
                            // [d,e].
                            var text = argsText.Substring(startIndex, length - startIndex).Trim();
                            if (trimQuotes)
                            {
                                text = text.Trim('"');
                            }

                            result.Add(text);
                            startIndex = length + 1;
                        }

                        break;
                }

                prevChar = currentChar;
            }

            // The last part is added only when quotes and brackets are balanced and something
            // follows the last comma, so "a," yields only a, and an unclosed quote or bracket
            // drops the tail.
            if (!isInQuotes && bracketsDepth == 0)
            {
                if (length != startIndex)
                {
                    var text = argsText.Substring(startIndex, length - startIndex).Trim();
                    if (trimQuotes)
                    {
                        text = text.Trim('"');
                    }

                    result.Add(text);
                }
            }

            return result;
        }
    }
}
