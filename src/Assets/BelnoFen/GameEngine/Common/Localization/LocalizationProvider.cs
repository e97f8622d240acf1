/*
 * Loads one language's localized text from ".txt" files, resolves which language to use, and
 * serves lookups and token substitution for it. The constructor picks a language definition,
 * falling back from the requested language to the system language and then to "en_us". It then
 * builds a case-insensitive key-to-entry dictionary from the base languages' files and the chosen
 * language's files, and caches it per language ID. After that it localizes the XML documents and
 * sets up fonts from the definition. Get and Format read from that dictionary, and Format passes
 * the text through Substitute to fill "%token%" placeholders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Localization.Entries;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization;
using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.UI.Controls;

namespace Assets.BelnoFen.GameEngine.Common.Localization
{
    public class LocalizationProvider
    {
        /// <summary>
        /// Used as the replacement for every plain token when Substitute receives a null
        /// substitution object.
        /// </summary>
        private const string UNLOCALIZED = "UNLOCALIZED";

        private readonly Dictionary<string, BaseLocalizationEntry> currentLanguageDictionary;

        private readonly XmlLanguageDefinition currentLanguageXmlDefinition;

        private readonly ICollection<XmlLanguageDefinition> languageDefinitions;

        /// <summary>
        /// Cache of built dictionaries keyed by the resolved LanguageID; LoadLanguageDictionary
        /// fills it and the public lookups read the current language's entry from it.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, BaseLocalizationEntry>>
            loadedLanguagesDictionaries
                = new Dictionary<string, Dictionary<string, BaseLocalizationEntry>>();

        private string currentLanguage;

        public LocalizationProvider(
            string language,
            IFileSystemProvider fileSystemProvider,
            XmlFilesProvider xmlFilesProvider,
            ICollection<XmlLanguageDefinition> languageDefinitions,
            string localizationDataPath,
            string[] ignoreExtraVariablesInFolders,
            out string resultLanguage)
        {
            // Checked up front because FindLanguageDefinitionFile falls back to this value when
            // the requested language has no definition.
            if (String.IsNullOrEmpty(Global.SystemLanguage))
            {
                throw new Exception("Global SystemLanguage is null");
            }

            // Normalized with the same provider so the folder paths are in the file system's own
            // form before XmlLocalizationUtility uses them.
            ignoreExtraVariablesInFolders = ignoreExtraVariablesInFolders
                .Select(p => fileSystemProvider.NormalizePath(p))
                .ToArray();

            var localizationFiles = fileSystemProvider.GetFolder(localizationDataPath, ".txt");
            this.languageDefinitions = languageDefinitions;
            // Language is passed by ref and comes back as the definition's LanguageID, which may
            // differ from the request after a fallback; that resolved ID is what resultLanguage
            // reports.
            var currentLanguageDictionary = LoadLanguageDictionary(ref language,
                                                                   fileSystemProvider,
                                                                   localizationFiles,
                                                                   out var xmlLanguageDefinition);

            resultLanguage = language;
            this.currentLanguage = language;
            this.currentLanguageDictionary = currentLanguageDictionary;
            this.currentLanguageXmlDefinition = xmlLanguageDefinition;

            Global.Logger.Write("Current language: " + language, LogSeverity.Info);

            if (xmlFilesProvider != null)
            {
                // update XML documents with localized values
                XmlLocalizationUtility.LocalizeXmls(
                    xmlLanguageDefinition,
                    fileSystemProvider,
                    xmlFilesProvider,
                    ignoreExtraVariablesInFolders,
                    out var totalXmlFilesLocalized);
                    
                Global.Logger.Write($"Localization: total {totalXmlFilesLocalized} XML files localized", LogSeverity.Info);
            }

            // update fonts
            SceneSingleton<AtomicTextStylesManager>.Instance.SetupFontsFromLocalization(
                xmlLanguageDefinition.Fonts);
        }

        public string CurrentLanguage => this.currentLanguage;

        public XmlLanguageDefinition CurrentLanguageXmlDefinition => this.currentLanguageXmlDefinition;

        /// <summary>
        /// Matches either a function-style token such as "%Name.Sub(args)%", whose name has only
        /// letters and dots and whose arguments are matched lazily up to the first ")", or a plain
        /// token of letters, dots, underscores and digits such as "%player_1.name%".
        /// </summary>
        private static readonly Regex LocalizationRegexExpression = new Regex(@"\%(([a-zA-Z\.]+\(.*?\))|([a-zA-Z\._0-9]+))\%",
                                                                       RegexOptions.Compiled);

        /// <summary>
        /// Substitute tokens in the specified format using the specified substitution object.
        /// </summary>
        /// <returns>The formatted string.</returns>
        /// <param name="format">Format string.</param>
        /// <param name="substitutionObject">Substitution objects - could be a dictionary with string keys/values or anything else  which would be reflected to a dictionary. Or it also could be a simple string representation.</param>
        /// <param name="localizationFunc">Localization func.</param>
        public static string Substitute(string format, object substitutionObject, Func<string, string> localizationFunc = null)
        {
            // A null object becomes UNLOCALIZED, a string is used as is, and any other object
            // leaves substitutionString null for now.
            string substitutionString = substitutionObject != null
                                            ? substitutionObject as string
                                            : UNLOCALIZED;
            // Primitives such as ints or doubles are turned into an invariant-culture string, so
            // 1.5 becomes "1.5" whatever the current culture is.
            if (substitutionString == null && substitutionObject.GetType().IsPrimitive)
            {
                substitutionString = Convert.ToString(substitutionObject, CultureInfo.InvariantCulture);
            }

            // A dictionary is built only when no single string applies: an existing
            // Dictionary<string, string> is used directly, and any other object goes through
            // TypesHelper.ObjectToDictionary.
            Dictionary<string, string> substitutionsDictionary = substitutionString != null
                                                                     ? null
                                                                     : substitutionObject as Dictionary<string, string>
                                                                       ?? TypesHelper.ObjectToDictionary(substitutionObject);

            var matchCollection = LocalizationRegexExpression.Matches(format);

            // If the format has no tokens, it is returned unchanged before any StringBuilder is
            // allocated.
            if (matchCollection.Count == 0)
            {
                return format;
            }

            var matches = new Match[matchCollection.Count];
            matchCollection.CopyTo(matches, 0);
            // Matches are replaced from last to first so that each edit changes only text after
            // the matches still waiting, and their Index values stay valid. For example, "%a% +
            // %b%" is edited at index 6 first and then at index 0.
            if (matches.Length > 1)
            {
                Array.Reverse(matches);
            }

            var result = new StringBuilder(format);
            foreach (var match in matches)
            {
                // Trimming '%' turns "%Time.Now()%" into "Time.Now()", and that whole call text is
                // handed to localizationFunc.
                string key = match.Value.Trim('%');
                if (key.Contains("("))
                {
                    string value;
                    if (localizationFunc == null)
                    {
                        Global.Logger.Write($"Unable to process \"{format}\" func {match.Value} - function method is not provided", LogSeverity.Warning);
                        value = "UNLOCALIZED__" + key;
                    }
                    else
                    {
                        value = localizationFunc(key);
                    }
                    result.Remove(match.Index, match.Length);
                    result.Insert(match.Index, value);
                }
                else if (substitutionsDictionary != null)
                {
                    if (substitutionsDictionary.TryGetValue(key, out var value))
                    {
                        result.Remove(match.Index, match.Length);
                        result.Insert(match.Index, value);
                    }
                    else
                    {
                        Global.Logger.Write($"Unable to substitute in \"{format}\" key {match.Value}", LogSeverity.Warning);
                    }
                }
                else
                {
                    result.Remove(match.Index, match.Length);
                    result.Insert(match.Index, substitutionString);
                }
            }

            return result.ToString();
        }

        public string Format(string key, object substitutionObject, Func<string, string> localizationFunc = null)
        {
            // Reads the cached dictionary of the current language, which the constructor has
            // already added, and returns "UNLOCALIZED__" plus the key when the key is absent.
            var value = this.Get(this.loadedLanguagesDictionaries[this.currentLanguage], key);
            return Substitute(value, substitutionObject, localizationFunc);
        }

        public string Format(string language, string key, object substitutionObject)
        {
            var value = this.Get(this.currentLanguageDictionary, key);
            return Substitute(value, substitutionObject);
        }

        public string Get(string key)
        {
            return this.Get(this.loadedLanguagesDictionaries[this.currentLanguage], key);
        }

        public string Get(string language, string key)
        {
            return this.Get(this.currentLanguageDictionary, key);
        }

        /// <summary>
        /// Compares the given keys with the loaded keys that share the first key's group prefix,
        /// and only logs at Info level; it throws nothing for a mismatch. keys must hold at least
        /// one element.
        /// </summary>
        public void ValidateKeysPresent(string[] keys)
        {
            // The prefix runs up to and including the first dot, so "menu.start" gives "menu.". A
            // key with no dot gives IndexOf -1 + 1 = 0, an empty prefix, and every loaded key is
            // then compared.
            string globalKey = keys[0].Substring(0, keys[0].IndexOf('.') + 1);
            // all keys are expected to be in a single global group of keys
            var entryKeys = this.loadedLanguagesDictionaries[this.currentLanguage]
                                .Keys
                                .Where(k => k.StartsWith(globalKey))
                                .ToList();

            var notFoundKeys = keys.Except(entryKeys).ToList();
            var extraKeys = entryKeys.Except(keys).ToList();

            if (notFoundKeys.Count > 0)
            {
                Global.Logger.Write("Not found localization keys:" + Environment.NewLine + notFoundKeys.GetJoinedString(Environment.NewLine), LogSeverity.Info);
            }

            if (extraKeys.Count > 0)
            {
                Global.Logger.Write("Found extra localization keys:" + Environment.NewLine + extraKeys.GetJoinedString(Environment.NewLine), LogSeverity.Info);
            }
        }

        /// <summary>
        /// Gets the files for selected localization identified by "en_us"
        /// </summary>
        /// <returns>The localization files.</returns>
        private static VirtualFile[] GetLocalizationFiles(string currentLanguage, VirtualFile[] filesInLocalizationFolder)
        {
            // For "en_us" this keeps files whose names end in ".en_us.txt", ignoring case, so
            // "menu.EN_US.txt" also matches.
            string fileEnding = $".{currentLanguage}.txt";
            return filesInLocalizationFolder.Where(
                                                f => f.Name.EndsWith(fileEnding,
                                                                     StringComparison
                                                                         .InvariantCultureIgnoreCase))
                                            .ToArray();
        }

        private static void PopulateDictionary(
            XmlLanguageDefinition language,
            Dictionary<string, BaseLocalizationEntry> dictionary,
            IFileSystemProvider fileSystemProvider,
            VirtualFile[] txtFiles)
        {
            // Each file's keys are stored under the part of its name before the first dot, so
            // entry "start" from "menu.en_us.txt" becomes "menu.start".
            var filesToLoadTranslationFrom = GetLocalizationFiles(language.LanguageID, txtFiles);
            foreach (var localizationFile in filesToLoadTranslationFrom)
            {
                string prefix;
                // The check is > 0 rather than >= 0, so a name with no dot or a leading dot uses
                // the whole name as the prefix.
                if (localizationFile.NameWithoutExtension.IndexOf(".") > 0)
                {
                    prefix = localizationFile.NameWithoutExtension.Substring(
                                 0,
                                 localizationFile.NameWithoutExtension.IndexOf(".")) + '.';
                }
                else
                {
                    prefix = localizationFile.NameWithoutExtension + '.';
                }

                var localizationEntries = LocalizationFileParser.Parse(
                    fileSystemProvider.LoadFileContent(localizationFile));

                foreach (var localizationEntry in localizationEntries)
                {
                    // Indexer assignment lets a later file or language overwrite an earlier entry
                    // with the same full key rather than throw on duplicates.
                    dictionary[prefix + localizationEntry.Key] = localizationEntry.Value;
                }
            }
        }

        private Dictionary<string, BaseLocalizationEntry> BuildDictionaryForLanguage(
            XmlLanguageDefinition currentLanguageDefinition,
            IFileSystemProvider fileSystemProvider,
            VirtualFile[] txtFiles)
        {
            // Keys are compared case-insensitively, so "Menu.Start" and "menu.start" are the same
            // entry.
            var dictionary = new Dictionary<string, BaseLocalizationEntry>(StringComparer.InvariantCultureIgnoreCase);
            if (currentLanguageDefinition.BaseLanguages != null)
            {
                // first load base languages (for example En for En_US)
                foreach (var baseLanguage in currentLanguageDefinition.BaseLanguages)
                {
                    var baseLanguageDefinitionFile = this.GetLanguageDefinition(baseLanguage);
                    // Base languages are loaded first so that the language's own files, loaded
                    // after them, override any keys they share. A base language with no definition
                    // throws from GetLanguageDefinition.
                    PopulateDictionary(baseLanguageDefinitionFile, dictionary, fileSystemProvider, txtFiles);
                }
            }

            // then load this language definition
            PopulateDictionary(currentLanguageDefinition, dictionary, fileSystemProvider, txtFiles);
            return dictionary;
        }

        /// <summary>
        /// Tries three languages in turn: the requested one if it is not empty, then
        /// Global.SystemLanguage, then "en_us". It throws only when even "en_us" has no definition.
        /// </summary>
        private XmlLanguageDefinition FindLanguageDefinitionFile(string lang)
        {
            XmlLanguageDefinition definition;
            if (!String.IsNullOrEmpty(lang))
            {
                definition = this.FindLanguageDefinitionFileInternal(lang);
                if (definition != null)
                {
                    return definition;
                }
            }

            // switch to system language
            Global.Logger.Write(
                "Unknown language: " + lang + " - language definition not found. Switching to system language",
                LogSeverity.Info);
            lang = Global.SystemLanguage;
            definition = this.FindLanguageDefinitionFileInternal(lang);
            if (definition != null)
            {
                return definition;
            }

            // switch to default language "en_us"
            Global.Logger.Write(
                "Unknown language: " + lang + ". Switching to default language en_us",
                LogSeverity.Info);
            lang = "en_us";
            definition = this.FindLanguageDefinitionFileInternal(lang);
            if (definition != null)
            {
                return definition;
            }

            throw new Exception("Unknown language: " + lang);
        }

        private XmlLanguageDefinition FindLanguageDefinitionFileInternal(string currentLanguage)
        {
            // Definitions are matched by ID "language.<code>" ignoring case, so "EN_US" finds
            // "language.en_us".
            string fileId = "language." + currentLanguage;
            return this.languageDefinitions
                       .FirstOrDefault(
                           f => f.ID.Equals(fileId,
                                            StringComparison.InvariantCultureIgnoreCase));
        }

        private string Get(Dictionary<string, BaseLocalizationEntry> dictionary, string key)
        {
            if (dictionary.TryGetValue(key, out var localizationEntry))
            {
                return localizationEntry.Text;
            }

            Global.Logger.Write($"No localization text for \"{key}\" available", LogSeverity.Warning);
            return "UNLOCALIZED__" + key;
        }

        /// <summary>
        /// Unlike FindLanguageDefinitionFile, this has no fallback; it is used for base languages,
        /// where a missing definition is an error.
        /// </summary>
        private XmlLanguageDefinition GetLanguageDefinition(string language)
        {
            var file = this.FindLanguageDefinitionFileInternal(language);
            if (file != null)
            {
                return file;
            }

            throw new Exception("No language definition file for language: " + language);
        }

        private Dictionary<string, BaseLocalizationEntry> LoadLanguageDictionary(
            ref string language,
            IFileSystemProvider fileSystemProvider,
            VirtualFile[] txtFiles,
            out XmlLanguageDefinition xmlLanguageDefinition)
        {
            // Resolves the definition first, so both the cache key and the returned language are
            // the definition's LanguageID and not the raw input.
            xmlLanguageDefinition = this.FindLanguageDefinitionFile(language);
            language = xmlLanguageDefinition.LanguageID;

            if (this.loadedLanguagesDictionaries.TryGetValue(language, out var cachedDictionary))
            {
                return cachedDictionary;
            }

            this.currentLanguage = language;
            var dictionary = this.BuildDictionaryForLanguage(xmlLanguageDefinition, fileSystemProvider, txtFiles);
            this.loadedLanguagesDictionaries[language] = dictionary;
            return dictionary;
        }
    }
}
