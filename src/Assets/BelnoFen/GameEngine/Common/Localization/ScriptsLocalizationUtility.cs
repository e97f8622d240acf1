/*
 * Builds the localization dictionary for one script file by reading
 * "<scriptname>.<languageID>.txt" next to the script or in a nested "localization" folder. The
 * base languages are read first and the language itself last, so later files override earlier
 * keys. Unlike LocalizationProvider, keys are stored exactly as parsed, with no file-name prefix,
 * in a default case-sensitive dictionary, and missing files are skipped silently.
 */
namespace Assets.BelnoFen.GameEngine.Common.Localization
{
    using System.Collections.Generic;
    using System.IO;
    using Assets.BelnoFen.GameEngine.Common.Localization.Entries;
    using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization;
    using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
    using Assets.BelnoFen.Scripts;

    public static class ScriptsLocalizationUtility
    {
        public static Dictionary<string, BaseLocalizationEntry> GetScriptLocalizationDictionary(
            XmlLanguageDefinition languageDefinition,
            IFileSystemProvider fileSystemProvider,
            string scriptFilePath)
        {
            string currentLanguage = languageDefinition.LanguageID;
            var localizationEntries = new Dictionary<string, BaseLocalizationEntry>();
            
            // Cuts the file name off the end and keeps the trailing separator, so
            // "scripts/quest.lua" gives "scripts/". That lets file names be appended directly.
            string xmlFolderPath = scriptFilePath.Remove(
                scriptFilePath.Length - Path.GetFileName(scriptFilePath).Length);

            if (languageDefinition.BaseLanguages != null)
            {
                foreach (var baseLanguage in languageDefinition.BaseLanguages)
                {
                    LoadLocalizationIfAvailable(
                        fileSystemProvider,
                        scriptFilePath,
                        baseLanguage,
                        xmlFolderPath,
                        localizationEntries);
                }
            }

            LoadLocalizationIfAvailable(
                fileSystemProvider,
                scriptFilePath,
                currentLanguage,
                xmlFolderPath,
                localizationEntries);

            return localizationEntries;
        }

        private static void LoadLocalizationIfAvailable(
            IFileSystemProvider fileSystemProvider,
            string scriptFilePath,
            string languageID,
            string xmlFolderPath,
            Dictionary<string, BaseLocalizationEntry> resultDictionary)
        {
            // For "scripts/quest.lua" and "en_us" this gives "quest.en_us.txt", which is first
            // looked for as "scripts/quest.en_us.txt".
            string locFileName = Path.GetFileNameWithoutExtension(scriptFilePath)
                               + "." + languageID
                               + ".txt";

            var locFile = fileSystemProvider.GetFile(xmlFolderPath + locFileName);
            if (locFile == null)
            {
                // try to find a file in a nested "localization" folder
                locFile = fileSystemProvider.GetFile(xmlFolderPath
                                                 + "localization"
                                                 + Global.FileSystemProvider.PathCharSeparator
                                                 + locFileName);
            }

            if (locFile == null)
            {
                return;
            }
            
            var locDictionary = LocalizationFileParser.Parse(
                fileSystemProvider.LoadFileContent(locFile));
            foreach (var kvp in locDictionary)
            {
                // Assignment rather than Add lets the current language replace base-language
                // entries with the same key.
                resultDictionary[kvp.Key] = kvp.Value;
            }
        }
    }
}
