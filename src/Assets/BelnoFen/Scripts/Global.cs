/*
 * Holds process-wide settings and services as static members: a buffer manager, logger, config,
 * file system and localization providers, data paths, scene checks and XML validation flags. The
 * static constructor runs on first access to Global and captures the current thread as the main
 * thread, so that first access must happen on the thread IsMainThread should recognise. The cache
 * root is computed lazily, the data paths must be assigned before they are read, and
 * SetupSystemLanguage fills SystemLanguage from the current UI culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Assets.BelnoFen.GameEngine.Common.Config;
using Assets.BelnoFen.GameEngine.Common.DataStructures;
using Assets.BelnoFen.GameEngine.Common.Localization;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.GameEngine.Common.Xml;
using UnityEngine;
// ReSharper disable CheckNamespace

namespace Assets.BelnoFen.Scripts
// ReSharper restore CheckNamespace
{
    public static class GameConstants
    {
        public static string Version = "1.0.6 Demo";
    }
    
    public static class Global
    {
        public static readonly BufferManager BufferManager;

        public static readonly bool DebugForceSingleThread = false;

        public static float CamerasAspectRatio;

        public static float CamerasOrthographicSize;

        public static Rect CamerasPixelRect;

        // ReSharper disable once InconsistentNaming
        private static readonly Thread MainThread;

        private static string cacheRootPath;

        private static string dataPathDynamicAbsolute;

        private static string dataPathStaticAbsolute;

        private static string levelName;

        private static bool validateXmls;

        static Global()
        {
            // The two sizes evaluate to 1,048,576 and 131,072.
            BufferManager = BufferManager.CreateBufferManager(1024*1024, 128*1024);

            validateXmls = true;

            ProcessorsCount = Environment.ProcessorCount;
            MainThread = Thread.CurrentThread;
            // Logger is assigned here so members such as CacheRootPath can log on first use; it
            // can be replaced through its setter.
            Logger = new ConsoleLogger(LogSeverity.Info);
        }

        public static string CacheRootPath
        {
            get
            {
                // Computed on first read and cached; later reads return the stored string and do
                // not log again.
                if (cacheRootPath != null)
                {
                    return cacheRootPath;
                }

                // Two fixed subfolders are nested under the system temp path.
                cacheRootPath = Path.Combine(Path.Combine(Path.GetTempPath(), "BelnoFenStudio"), "Dinocide");
                Logger.Write("Cache root path: " + cacheRootPath);

                return cacheRootPath;
            }
        }

        public static Config Config { get; set; }

        public static string DataPathDynamicAbsolute
        {
            get
            {
                // Reading before a value is assigned throws, so startup code must set this path
                // first.
                if (dataPathDynamicAbsolute == null)
                {
                    throw new Exception("dataPathDynamicAbsolute not set!");
                }

                return dataPathDynamicAbsolute;
            }

            set
            {
                dataPathDynamicAbsolute = value;
                // Only the dynamic path creates a missing directory; a null value is stored as
                // unset, so the getter throws again afterwards.
                if ((value != null) && (!Directory.Exists(value)))
                {
                    Directory.CreateDirectory(value);
                }
            }
        }

        public static string DataPathStaticAbsolute
        {
            get
            {
                if (dataPathStaticAbsolute == null)
                {
                    throw new Exception("dataPathStaticAbsolute not set!");
                }

                return dataPathStaticAbsolute;
            }

            set
            {
                dataPathStaticAbsolute = value;
            } 
        }

        public static IFileSystemProvider FileSystemProvider { get; set; }

        /// <summary>
        ///     There are some xmls generated downstream that are sure to be validated, so this mode is only for end user.
        /// </summary>
        public static bool ForceNoXmlValidation { get; set; }

        public static bool IsFocused { get; set; }

        public static bool IsGameLevelScene
        {
            get
            {
                // Also stores the scene name in levelName as a side effect; the prefix test is
                // case-sensitive, so "Level3" matches but "level3" and "MainMenu" do not.
                levelName = Application.loadedLevelName;
                return levelName.StartsWith("Level") || levelName.StartsWith("Demo") || levelName.StartsWith("Test");
            }
        }

        public static bool IsMainMenu
        {
            get
            {
                // Exact, case-sensitive name match, unlike the prefix test above.
                return Application.loadedLevelName.Equals("MainMenu");
            }
        }

        public static bool IsMainThread
        {
            get
            {
                // Compares the current thread object with the one captured in the static
                // constructor.
                return ReferenceEquals(MainThread, Thread.CurrentThread);
            }
        }
        public static bool IsQuit { get; set; }

        // ReSharper disable once InconsistentNaming
        public static bool IsSteamClient { get; set; }

        public static LocalizationProvider Localization { get; set; }

        public static ILogger Logger { get; set; }

        public static int ProcessorsCount { get; set; }

        /// <summary>
        ///     This is used for determining the initial system language
        ///     Should NOT be used anywhere else
        /// </summary>
        public static string SystemLanguage { get; set; }

        public static bool ValidateXmls
        {
            get
            {
                // ForceNoXmlValidation wins: while it is true, the getter returns false even if
                // validateXmls, which starts true, is still true.
                if (ForceNoXmlValidation)
                {
                    return false;
                }
                return validateXmls;
            }

            set
            {
                validateXmls = value;
            }
        }

        public static XmlLanguagesProvider XmlLanguagesProvider { get; set; }

        public static BaseXmlDataProvider XmlTypesProvider { get; set; }

        public static void SetupSystemLanguage()
        {
            try
            {
                // A culture name such as en-US becomes en_us.
                SystemLanguage = CultureInfo.CurrentUICulture.Name.ToLowerInvariant().Replace("-", "_");
            }
            catch
            {
                // Any failure leaves an empty name, which the check below turns into en_us, as it
                // also does for the invariant culture's empty name.
                SystemLanguage = string.Empty;
            }

            // If unknown language - use English (this is the default interface language)
            if (string.IsNullOrEmpty(SystemLanguage))
            {
                SystemLanguage = "en_us";
            }
        }
    }
}
