/*
 * Applies per-language text overrides to already loaded XML documents and records which language
 * is active. For every XML file, LocalizeXmls collects the entries from a `<name>.<language>.txt`
 * file found next to the XML or in its `localization` subfolder. It loads the base languages first
 * and the current language last, so each later file overrides keys from the earlier ones.
 * LocalizeXDocument then applies each entry in one of two ways. Keys starting with `$` are
 * placeholders substituted wherever they occur. Other keys are dotted element paths, turned into
 * XPath and applied to a single element. Problems go through Log to the global Logger, and only an
 * unknown entry type throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Localization.Entries;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization;
using static Assets.BelnoFen.Scripts.Global;

namespace Assets.BelnoFen.GameEngine.Common.Localization
{
    public static class XmlLocalizationUtility
    {
        /// <summary>
        /// Localizes every file from xmlFilesProvider in place and counts in totalLocalizedFiles
        /// only the files that had at least one localization entry. Files in folders whose path
        /// starts with an entry of ignoreExtraVariablesInFolders are still localized, but unused
        /// `$` variables in them are not reported.
        /// </summary>
        public static void LocalizeXmls(
            XmlLanguageDefinition languageDefinition,
            IFileSystemProvider fileSystemProvider,
            XmlFilesProvider xmlFilesProvider,
            string[] ignoreExtraVariablesInFolders,
            out uint totalLocalizedFiles)
        {
            totalLocalizedFiles = 0;
            var currentLanguageID = languageDefinition.LanguageID;
            // One dictionary serves every file. It is cleared after each localized file, and it is
            // already empty when a file is skipped.
            var allLocalizationEntriesForXmlFile = new Dictionary<string, BaseLocalizationEntry>();
            using (new DebugStopwatchSection("localize xmls"))
            {
                foreach (var xmlFile in xmlFilesProvider.GetAllFiles())
                {
                    // Path minus the trailing file name keeps the folder and its separator, so a
                    // path `units/tank.xml` with name `tank.xml` gives `units/`. The loaders below
                    // simply append file names to it.
                    var xmlPath = xmlFile.VirtualFile.Path;
                    // Gets path without file name
                    var xmlFolderPath = xmlPath.Remove(xmlPath.Length - xmlFile.VirtualFile.Name.Length);

                    // Load base languages localization resources
                    if (languageDefinition.BaseLanguages != null)
                    {
                        // Base languages are loaded in list order, so a key defined by several
                        // base languages ends up with the value from the last one.
                        foreach (var baseLanguage in languageDefinition.BaseLanguages)
                        {
                            LoadLocalizationIfAvailable(fileSystemProvider,
                                                        xmlFile,
                                                        baseLanguage,
                                                        xmlFolderPath,
                                                        allLocalizationEntriesForXmlFile);
                        }
                    }

                    // Load current language localization -- overwrites loaded values
                    LoadLocalizationIfAvailable(fileSystemProvider,
                                                xmlFile,
                                                currentLanguageID,
                                                xmlFolderPath,
                                                allLocalizationEntriesForXmlFile);

                    if (allLocalizationEntriesForXmlFile.Count == 0)
                    {
                        continue;
                    }

                    // Plain prefix comparison on the folder path: an ignore entry `units/` also
                    // matches `units/extra/`.
                    var notifyAboutExtraVariables =
                        !ignoreExtraVariablesInFolders.Any(xmlFolderPath.StartsWith);

                    LocalizeXDocument(xmlFile,
                                      allLocalizationEntriesForXmlFile,
                                      notifyAboutExtraVariables);
                    // Must happen before the next file, or its entries would leak into that file's
                    // localization.
                    allLocalizationEntriesForXmlFile.Clear();
                    totalLocalizedFiles++;
                }
            }

            // Set only after every file has been rewritten, so the provider reports the new
            // language once the documents match it.
            xmlFilesProvider.CurrentLanguage = currentLanguageID;
        }

        /// <summary>
        /// Merges one language's entries for xmlFile into resultDictionary. For `tank.xml` and
        /// language `de`, it looks for `tank.de.txt` in the XML's folder, then in `localization/`
        /// under it. It does nothing when neither exists.
        /// </summary>
        private static void LoadLocalizationIfAvailable(IFileSystemProvider fileSystemProvider,
                                                        XmlFilesProvider.XmlFile xmlFile,
                                                        string languageID,
                                                        string xmlFolderPath,
                                                        Dictionary<string, BaseLocalizationEntry> resultDictionary)
        {
            var localizationFileName = xmlFile.VirtualFile.NameWithoutExtension + "." + languageID + ".txt";
            var localizationFile = fileSystemProvider.GetFile(xmlFolderPath + localizationFileName);
            if (localizationFile == null)
            {
                // Try to search for localization in subfolder.
                localizationFile =
                    fileSystemProvider.GetFile(xmlFolderPath + "localization" + fileSystemProvider.PathCharSeparator
                                               + localizationFileName);
            }

            if (localizationFile == null)
            {
                return;
            }

            var localizationEntries =
                LocalizationFileParser.Parse(fileSystemProvider.LoadFileContent(localizationFile));
            foreach (var localizationEntry in localizationEntries)
            {
                // Indexer assignment rather than Add, so duplicate keys overwrite instead of
                // throwing. This also gives later languages precedence over earlier ones.
                resultDictionary[localizationEntry.Key] = localizationEntry.Value;
            }
        }

        /// <summary>
        /// Replaces every leaf element (one with no child elements) whose text contains expression,
        /// and returns whether any such element existed. The match is a substring test, but the
        /// whole element value is replaced, not just the placeholder.
        /// </summary>
        private static bool LocalizeVariable(XElement root,
                                             string expression,
                                             BaseLocalizationEntry localizationEntry)
        {
            // Materialized before the loop because the collection branch adds child elements, and
            // the tree must not change while Descendants is still being enumerated.
            var descendants = root.Descendants().Where(d => !d.HasElements && d.Value.Contains(expression)).ToList();
            foreach (var descendant in descendants)
            {
                var variableTextEntry = localizationEntry as LocalizationTextEntry;
                if (variableTextEntry != null)
                {
                    descendant.Value = localizationEntry.Text;
                    continue;
                }

                if (localizationEntry is LocalizationTextCollectionEntry variablesCollectionEntry)
                {
                    // A collection entry turns the leaf into a parent: its text is emptied and it
                    // gets one `<localized>` child per text, in entry order. Such an element is no
                    // longer a leaf, so the undeclared-variable scan in LocalizeXDocument skips
                    // it.
                    descendant.SetValue(string.Empty);
                    descendant.Add(variablesCollectionEntry.TextEntries
                                                           .Select(text => new XElement("localized", text)));
                    continue;
                }

                throw new Exception("Unknown LocalizationEntry EnemyiesMovementType: "
                                    + localizationEntry.GetType());
            }

            return descendants.Count > 0;
        }

        /// <summary>
        /// Applies every collected entry to the file's XDocument, then reports leaf elements that
        /// still contain `$`. Any such element holds a placeholder that no loaded localization file
        /// defined.
        /// </summary>
        private static void LocalizeXDocument(XmlFilesProvider.XmlFile file,
                                              Dictionary<string, BaseLocalizationEntry> dictionary,
                                              bool notifyAboutExtraVariables)
        {
            var xdoc = file.XDocument;
            var root = xdoc.Root;
            foreach (var entry in dictionary)
            {
                var expression = entry.Key;
                var localizationEntry = entry.Value;

                // Ordinal check on the first character only. `$name` is treated as a variable, and
                // anything else, such as `Menu.Title`, as an element path.
                if (expression.StartsWith("$", StringComparison.Ordinal))
                {
                    // It's a variable - need to localize any occurences
                    if (!LocalizeVariable(root, expression, localizationEntry))
                    {
                        if (notifyAboutExtraVariables)
                        {
                            Log("The variable from localization file is not used",
                                expression,
                                file,
                                LogSeverity.Important);
                        }
                    }
                }
                else
                {
                    // It's a direct xpath
                    LocalizeXPath(file, root, expression, localizationEntry);
                }
            }

            // find undeclared variables
            var elementWithVariables = root.Descendants()
                                           .Where(d => (!d.HasElements) && d.Value.Contains("$"));
            // Runs after all substitutions, so only placeholders left unreplaced are reported. It
            // logs at the default Error severity, regardless of notifyAboutExtraVariables.
            foreach (var undeclaredVariableElement in elementWithVariables)
            {
                // Trimmed of line breaks and tabs only, so the logged name is the element's whole
                // remaining text, not just the `$` token.
                var unknownVariableName = undeclaredVariableElement.Value.Trim('\r', '\n', '\t');
                Log($"Undeclared in localization file variable found at line {((IXmlLineInfo)undeclaredVariableElement).LineNumber}",
                    unknownVariableName,
                    file);
            }
        }

        /// <summary>
        /// Sets the text of the single element addressed by a dotted path. Collection entries are
        /// rejected with a log message, because a path targets one value.
        /// </summary>
        private static void LocalizeXPath(XmlFilesProvider.XmlFile file,
                                          XElement root,
                                          string expression,
                                          BaseLocalizationEntry localizationEntry)
        {
            // Every dot becomes a slash, so `Menu.Title` becomes `Menu/Title`, evaluated relative
            // to the root element. A literal dot inside the expression cannot survive this
            // conversion.
            var fixedExpression = expression.Replace('.', '/');
            var element = root.XPathSelectElement(fixedExpression);
            if (element == null)
            {
                Log("Not found element to localize - wrong path?", expression, file, LogSeverity.Important);
                return;
            }

            // Only leaf elements are overwritten, because setting Value would remove the element's
            // children.
            if (element.HasElements)
            {
                Log("Unable to localize element - it contains sub-elements", expression, file);
                Logger.Write($" {fixedExpression} at file {file.VirtualFile}", LogSeverity.Error);
                return;
            }

            if (localizationEntry is LocalizationTextEntry variableTextEntry)
            {
                element.Value = variableTextEntry.EntryText;
                return;
            }

            if (localizationEntry is LocalizationTextCollectionEntry)
            {
                Log("Cannot use collection for XML entry localization. Please use variable there",
                    expression,
                    file);
                return;
            }

            throw new Exception("Unknown LocalizationEntry EnemyiesMovementType: "
                                + localizationEntry.GetType());
        }

        /// <summary>
        /// Produces the message, then a new line, then the indented expression and the file.
        /// Severity defaults to Error unless the caller passes another.
        /// </summary>
        private static void Log(
            string message,
            string expression,
            XmlFilesProvider.XmlFile file,
            LogSeverity logSeverity = LogSeverity.Error)
        {
            Logger.Write(String.Format("{0}{3}   {1} at file {2}", message, expression, file.VirtualFile, Environment.NewLine), logSeverity);
        }
    }
}
