/*
 * Parses localization text into a dictionary from key to entry, with keys compared
 * case-insensitively. The input consists of key: value lines, and blank lines and comments
 * starting with # or // are skipped. A value is either one line of text with backslash escapes or
 * a comma-separated list of quoted strings that may span lines. Parse creates a fresh parser
 * because position, state and current key live in fields; ParseFile loops a state machine in which
 * each routine consumes characters and sets the next state, and errors are rethrown with a line
 * and column.
 */
namespace Assets.BelnoFen.GameEngine.Common.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    using Assets.BelnoFen.GameEngine.Common.Localization.Entries;

    public class LocalizationFileParser
    {
        /// <summary>
        /// Set by RunReadingKeyRoutine and consumed by the value routines, which reset it to null
        /// after adding the entry.
        /// </summary>
        private string currentKey;

        private string fileContent;

        /// <summary>
        /// Index of the last character, so IsCanRead is true while at least one unread character
        /// remains.
        /// </summary>
        private int maxPosition;

        /// <summary>
        /// Index of the last character read; starts at -1 because ReadNextChar pre-increments.
        /// Routines that leave a character for the next state step it back by one so it is read
        /// again.
        /// </summary>
        private int position;

        private Dictionary<string, BaseLocalizationEntry> result;

        private ParsingState state;

        private bool IsCanRead
        {
            get
            {
                return this.position < this.maxPosition;
            }
        }

        public static Dictionary<string, BaseLocalizationEntry> Parse(string fileContent)
        {
            var loader = new LocalizationFileParser();
            return loader.ParseFile(fileContent);
        }

        private static void GetLineColumnPositionInText(string text, int targetPosition, out int line, out int column)
        {
            line = 1;
            column = 1;

            if (text.Length == 0)
            {
                return;
            }

            if (text.Length <= targetPosition)
            {
                targetPosition = text.Length - 1;
            }

            int i = -1;
            while (i++ < targetPosition)
            {
                var ch = text[i];
                if (ch == '\n')
                {
                    line++;
                    column = 1;
                }
                else
                {
                    column++;
                }
            }
        }

        private Dictionary<string, BaseLocalizationEntry> ParseFile(string fileContent)
        {
            // Dropping every carriage return lets all line handling below test only for '\n', so
            // CRLF and LF files parse the same.
            fileContent = fileContent.Replace("\r", string.Empty);
            // With this comparer, Title and title count as the same key, and the second one raises
            // the duplicate-key error.
            this.result = new Dictionary<string, BaseLocalizationEntry>(StringComparer.InvariantCultureIgnoreCase);
            this.fileContent = fileContent;
            this.state = ParsingState.Looking;
            this.position = -1;
            this.maxPosition = fileContent.Length - 1;

            try
            {
                while (this.state != ParsingState.Completed)
                {
                    switch (this.state)
                    {
                        case ParsingState.Looking:
                            this.RunLookingRoutine();
                            break;

                        case ParsingState.ReadingComment:
                            this.RunReadingCommentRoutine();
                            break;

                        case ParsingState.ReadingKey:
                            this.RunReadingKeyRoutine();
                            break;

                        case ParsingState.ReadingValue:
                            this.RunReadingValueRoutine();
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            catch (Exception ex)
            {
                int line, column;
                // Converts the place where reading stopped into a 1-based line and column; only
                // the message of the caught exception is carried into the new one.
                GetLineColumnPositionInText(fileContent, position - 1, out line, out column);
                throw new Exception($"Localization parsing exception: {ex.Message} [line: {line}; column: {column}]");
            }

            return this.result;
        }

        private char ReadNextChar()
        {
            // Throws at the end of input, so a truncated file makes every routine that reads
            // without checking IsCanRead fail here, including key reading and escape handling.
            if (!this.IsCanRead)
            {
                throw new Exception("File unexpectedly end. Incorrect format?");
            }

            return this.fileContent[++this.position];
        }

        /// <summary>
        /// Skips blanks and newlines between entries and hands the first other character to the
        /// matching state; reaching the end here completes parsing.
        /// </summary>
        private void RunLookingRoutine()
        {
            while (this.IsCanRead)
            {
                var nextChar = this.ReadNextChar();
                switch (nextChar)
                {
                    case '\n':
                    case ' ':
                    case '\t':
                        // ignore newline or whitespace
                        continue;

                    case '#':
                        // start of comment
                        this.state = ParsingState.ReadingComment;
                        this.position--;
                        return;

                    case '/':
                        // check for second '/'
                        nextChar = this.ReadNextChar();
                        // Anything but a second '/' is rejected, and a '/' at the very end of
                        // input fails in ReadNextChar.
                        if (nextChar != '/')
                        {
                            throw new Exception("Incorrect format");
                        }

                        this.state = ParsingState.ReadingComment;
                        this.position--;
                        return;

                    default:
                        // unknown character
                        // treat as key
                        this.state = ParsingState.ReadingKey;
                        // Stepping back lets the key routine read this character as the first one
                        // of the key.
                        this.position--;
                        return;
                }
            }

            this.state = ParsingState.Completed;
        }

        /// <summary>
        /// Consumes everything through the next newline, and reaching the end instead completes
        /// parsing. RunReadingValuesRoutine also calls it for an inline '#', and that routine
        /// overwrites the state set here when it finishes.
        /// </summary>
        private void RunReadingCommentRoutine()
        {
            while (this.IsCanRead)
            {
                var nextChar = this.ReadNextChar();
                if (nextChar == '\n')
                {
                    // ok
                    this.state = ParsingState.Looking;
                    return;
                }
            }

            this.state = ParsingState.Completed;
        }

        /// <summary>
        /// Collects characters up to the colon, dropping tabs but keeping spaces, so "key : value"
        /// gives a key with a trailing space. A newline before the colon is an error, and a missing
        /// colon at the end of input fails in ReadNextChar.
        /// </summary>
        private void RunReadingKeyRoutine()
        {
            var readBuffer = new StringBuilder();

            while (true)
            {
                var nextChar = this.ReadNextChar();
                switch (nextChar)
                {
                    case '\t':
                        // ignore tabs
                        continue;

                    case '\n':
                        throw new Exception("Line break in key definion is not allowed");

                    case ':':
                        this.state = ParsingState.ReadingValue;
                        var key = readBuffer.ToString();
                        // Checked here so the error names the key; otherwise Dictionary.Add would
                        // fail only after the whole value had been read.
                        if (this.result.ContainsKey(key))
                        {
                            throw new Exception($"Key \"{key}\" is already defined");
                        }

                        this.currentKey = key;
                        return;

                    default:
                        readBuffer.Append(nextChar);
                        break;
                }
            }
        }

        private void RunReadingValueRoutine()
        {
            // Position of the colon; if the value turns out to be a quoted list, position is reset
            // to it so RunReadingValuesRoutine rescans from just after the colon.
            var startPosition = this.position;
            var readBuffer = new StringBuilder();
            var finishReading = false;

            while (IsCanRead && !finishReading)
            {
                var currentChar = ReadNextChar();
                switch (currentChar)
                {
                    case ' ':
                        // ignore leading spaces
                        if (readBuffer.Length > 0)
                        {
                            goto default;
                        }

                        continue;

                    case '"':
                        // A quote as the first non-blank character makes the value a list; a quote
                        // after text is rejected unless the preceding character is a backslash.
                        if (readBuffer.Length == 0)
                        {
                            // start of array definition
                            this.position = startPosition;
                            this.RunReadingValuesRoutine();
                            return;
                        }

                        // check if quote is not escaped (\")
                        var prevChar = this.fileContent[this.position - 1];
                        if (prevChar != '\\')
                        {
                            throw new Exception(
                                "Incorrect format. If you want to use quotes, please escape them: this is \\\"example\\\".");
                        }

                        // add the escaped quote to buffer
                        goto default;

                    case '\t':
                        // ignore tabulation
                        continue;

                    case '\\':
                        // check for escape sequence
                        var nextChar = this.ReadNextChar();
                        // The escape \n becomes a line break, and any other escaped character,
                        // such as a quote or backslash, is added as is. A backslash at the very
                        // end of input fails in ReadNextChar.
                        if (nextChar == 'n')
                        {
                            readBuffer.Append("\n");
                            continue;
                        }

                        readBuffer.Append(nextChar);
                        continue;

                    case '\n':
                        // scripts with line-break characters are required to be on the single line
                        finishReading = true;
                        continue;

                    default:
                        readBuffer.Append(currentChar);
                        break;
                }
            }

            // E.g. greeting:  Hello\n  world gives Hello, a line break and world: leading spaces
            // are skipped, the escape becomes a line break and CleanupReadText removes the spaces
            // after it. A '#' here stays part of the text, and an empty value gives an empty
            // string.
            var text = this.CleanupReadText(readBuffer.ToString());
            this.result.Add(this.currentKey, new LocalizationTextEntry(text));
            this.currentKey = null;
            this.state = ParsingState.Looking;
        }

        /// <summary>
        /// Trims both ends, then removes spaces that follow a line break. One Replace pass removes
        /// only one space per line break, so a\n   b needs three passes to become a\nb.
        /// </summary>
        private string CleanupReadText(string text)
        {
            text = text.Trim();

            while (text.Contains("\n "))
            {
                text = text.Replace("\n ", "\n");
            }

            return text;
        }

        /// <summary>
        /// Reads a comma-separated list of quoted strings, switching between reading inside a
        /// string and reading between strings. A line break ends the list unless a comma still
        /// awaits its value, so a trailing comma continues the list on the next line. One string
        /// yields a LocalizationTextEntry and several yield a LocalizationTextCollectionEntry, e.g.
        /// k: "a", followed by "b" on the next line gives two texts.
        /// </summary>
        private void RunReadingValuesRoutine()
        {
            var readBuffer = new StringBuilder();
            var entries = new List<string>();
            var readingStringValue = false;
            var valueContinued = true;
            var finishReading = false;
            while (this.IsCanRead && !finishReading)
            {
                var currentChar = this.ReadNextChar();
                if (readingStringValue)
                {
                    switch (currentChar)
                    {
                        case ' ':
                            // Inside a string, spaces before its first character are dropped,
                            // while later ones are kept.
                            if (readBuffer.Length > 0)
                            {
                                goto default;
                            }

                            continue;

                        case '"':
                            {
                                // A quote always closes the string because escaped quotes are
                                // consumed by the backslash case. Line breaks inside the string
                                // are kept, and CleanupReadText strips the spaces after them.
                                entries.Add(this.CleanupReadText(readBuffer.ToString()));
                                readBuffer.Length = 0;
                                readingStringValue = false;
                                continue;
                            }

                        case '\t':
                            continue;

                        case '\\':
                            {
                                // check for escape sequence
                                var nextChar = this.ReadNextChar();
                                // The backslash itself is dropped and the next character is kept
                                // literally, so a backslash-quote pair gives a quote and a double
                                // backslash gives one backslash.
                                readBuffer.Append(nextChar);
                            }

                            continue;

                        default:
                            readBuffer.Append(currentChar);
                            break;
                    }
                }
                else
                {
                    switch (currentChar)
                    {
                        case ' ':
                            continue;

                        case '"':
                            if (!valueContinued)
                            {
                                throw new Exception("Awaiting comma.");
                            }

                            readingStringValue = true;
                            valueContinued = false;
                            break;

                        case '#':
                            // the comment takes its line break: the list ends there unless a comma awaits a value
                            this.RunReadingCommentRoutine();
                            finishReading = !valueContinued;
                            break;

                        case '\t':
                            continue;

                        case ',':
                            valueContinued = true;
                            continue;

                        case '\n':
                            if (valueContinued)
                            {
                                continue;
                            }

                            finishReading = true;
                            break;

                        default:
                            throw new Exception("Unexpected character: " + currentChar);
                    }
                }
            }

            // The loop can end with a string still open only at the end of input, so this reports
            // a closing quote that never came.
            if (!this.IsCanRead)
            {
                if (readingStringValue)
                {
                    throw new Exception("Unclosed quote found");
                }
            }

            BaseLocalizationEntry newEntry;
            // entries holds at least one item here: the routine is entered on an opening quote and
            // leaves string mode only by closing a string.
            if (entries.Count > 1)
            {
                newEntry = new LocalizationTextCollectionEntry(entries.ToArray());
            }
            else
            {
                newEntry = new LocalizationTextEntry(entries[0]);
            }

            this.result.Add(this.currentKey, newEntry);
            this.currentKey = null;
            this.state = ParsingState.Looking;
        }

        /// <summary>
        /// Escapes a value for writing in the format read by the routines above.
        /// </summary>
        public static string EscapeValueForSaving(string value)
        {
            // Multi-line values are written as one quoted string, since only the list form keeps
            // line breaks when read back.
            if (value.Contains("\n"))
            {
                // implementation for multi-line values
                value =
                    value.Replace("\t", string.Empty)
                        .Replace("\r", string.Empty);
                // Doubles every backslash not already followed by a backslash or a quote, e.g. a\b
                // becomes a\\b.
                value = Regex.Replace(value, @"\\(?![\\""])", @"\\");

                var isUnescaped = !value.StartsWith("\"") || !value.EndsWith("\"");
                if (!isUnescaped)
                {
                    return value;
                }

                int i;
                for (i = 0; i < value.Length; i++)
                {
                    // Each quote not preceded by a backslash gets one. After an insert, i moves
                    // onto the shifted quote and the for loop then steps past it.
                    var position = value.IndexOf("\"", i, StringComparison.InvariantCulture);
                    if (position == -1)
                    {
                        break;
                    }

                    i = position;
                    if (position > 0 && value[position - 1] == '\\')
                    {
                        // already escaped - simply continue
                        continue;
                    }

                    // need to escape this character
                    value = value.Insert(position, "\\");
                    i++;
                }

                value = '"' + value + '"';
                return value;
            }

            // Single-line values need escaping only when they contain a backslash or a quote, e.g.
            // C:\dir becomes C:\\dir and each bare quote gets a backslash in front.
            if (value.Contains("\\") || value.Contains("\""))
            {
                // implementation for inline values

                int i;
                for (i = 0; i < value.Length; i++)
                {
                    if (value[i] == '"')
                    {
                        value = value.Insert(i, "\\");
                        i++;
                        continue;
                    }

                    if (value[i] != '\\')
                    {
                        continue;
                    }

                    if (i + 1 >= value.Length)
                    {
                        // it's the last character
                        value += '\\';
                        break;
                    }

                    // An existing pair of two backslashes or a backslash and a quote is kept and
                    // skipped as a whole, so the quote in it is not escaped a second time.
                    if (value[i + 1] != '\\' && value[i + 1] != '\"')
                    {
                        value = value.Insert(i, "\\");
                        i++;
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// States of the ParseFile loop; Completed is set only when the end of input is reached in
        /// the looking or comment state.
        /// </summary>
        private enum ParsingState
        {
            Looking,

            ReadingComment,

            ReadingKey,

            ReadingValue,

            Completed
        }
    }
}
