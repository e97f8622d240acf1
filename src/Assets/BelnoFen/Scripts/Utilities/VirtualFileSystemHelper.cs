/*
 * Rebuilds the virtual file system and the data read from it. ReloadFileSystemBasedOnMods returns
 * early when the core pack, mod list and language all match what is loaded. Otherwise it disposes
 * the old provider, publishes a new one globally and calls LoadForLanguage. That method loads the
 * languages, sets up localization and loads the game XML through one shared XmlFilesProvider. New
 * language and data providers replace the global ones only when they loaded without errors or none
 * existed yet.
 */
using System.IO;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Config;
using Assets.BelnoFen.GameEngine.Common.Localization;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.Scripts.Enums.Config;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Xml;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities
{
    public static class VirtualFileSystemHelper
    {
        public static void InitLocalization(
            string language,
            IFileSystemProvider fileSystem,
            XmlFilesProvider xmlFilesProvider)
        {
            var config = Global.Config;
            string fallbackLanguage;

            Global.Localization = new LocalizationProvider(
                language,
                fileSystem,
                xmlFilesProvider,
                Global.XmlLanguagesProvider.Languages.Values,
                VirtualDataPaths.LanguagesPath,
                // optional channels
                new string[0],
                out fallbackLanguage);
            // When the provider falls back to another language, that language is written to the
            // config and saved, so later loads request it directly.
            if (fallbackLanguage != language)
            {
                language = fallbackLanguage;
                config[MiscSetting.Language] = language;
                config.SaveSettings();
            }

            Global.Logger.Write("Localization initialized for language " + language);
        }

        public static void LoadForLanguage(string currentLanguage, out bool isSuccess)
        {
            var fileSystem = Global.FileSystemProvider;

            // create and load xml filed provider
            var newXmlFilesProvider = new XmlFilesProvider(fileSystem);

            // create and load xml language provider
            var newXmlLanguagesProvider = new XmlLanguagesProvider(VirtualDataPaths.LanguagesPath, newXmlFilesProvider);
            // If this load fails, the previous provider stays, so InitLocalization reads the
            // previous language list while reading files through the new provider.
            if (newXmlLanguagesProvider.IsLoadedWithoutErrors || Global.XmlLanguagesProvider == null)
            {
                Global.XmlLanguagesProvider = newXmlLanguagesProvider;
            }

            // initialize localization, only providing the game one
            InitLocalization(currentLanguage, fileSystem, newXmlFilesProvider);

            // load game xml data
            XmlDataProvider newXmlDataProvider = new XmlDataProvider(newXmlFilesProvider);
            if (newXmlDataProvider.IsLoadedWithoutErrors || XmlDataProvider.Instance == null)
            {
                XmlDataProvider.Instance = newXmlDataProvider;
            }

            isSuccess = newXmlDataProvider.IsLoadedWithoutErrors;
            // Any error report quits the application after isSuccess is set. The method still
            // returns normally, and Unity ignores Application.Quit in the editor.
            if (newXmlDataProvider.LoadingErrorReport != null)
            {
                Application.Quit();
            }
        }

        public static void LoadOnlyCoreMod(out bool isSuccess)
        {
            // Loads only the pack under Core/core.cpk in the static data path, with an empty mod
            // list.
            string coreMod = Path.Combine(Global.DataPathStaticAbsolute, Path.Combine("Core", "core.cpk"));
            ReloadFileSystemBasedOnMods(coreMod, new string[] {}, out isSuccess);
        }

        public static void ReloadFileSystemBasedOnMods(string coremod, string[] mods, out bool isSuccess)
        {
            var currentLanguage = Global.Config[MiscSetting.Language];

            var fileSystemProvider = Global.FileSystemProvider;
            if (fileSystemProvider != null)
            {
                // The mod list must match in the same order, since SequenceEqual compares element
                // by element. This check reads Global.Localization, so localization must already
                // exist whenever a file system provider does.
                if (coremod.Equals(fileSystemProvider.CurrentCoreModPath)
                    && mods.SequenceEqual(fileSystemProvider.CurrentModsPacksPaths)
                    && currentLanguage == Global.Localization.CurrentLanguage
                    && XmlDataProvider.Instance != null
                    && XmlDataProvider.Instance.XmlFilesProvider.CurrentLanguage == currentLanguage)
                {
                    // no changes
                    isSuccess = true;
                    return;
                }

                // unload
                fileSystemProvider.Dispose();
            }

            // create and load virtual file system provider
            var newFileSystemProvider = new VirtualFileSystemProvider(coremod, mods);
            // Must be published before LoadForLanguage, which reads Global.FileSystemProvider.
            Global.FileSystemProvider = newFileSystemProvider;

            // load for specified language
            LoadForLanguage(currentLanguage, out isSuccess);
        }
    }
}
