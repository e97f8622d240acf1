/*
 * Performs one-time game startup: frame timing, culture, data paths, logging, language, threading
 * helpers, settings, audio, video, the core mod and hidden singleton objects. The order matters.
 * The dynamic data path is assigned before CreatePrimaryLogger, which places its log folder with
 * PathHelper.GetAbsolutePathAtDynamicData. Global.Logger exists before the language fallback
 * writes to it. Settings are loaded before their language, log level and audio values are used.
 */
using System.Globalization;
using System.Threading;
using Assets.BelnoFen.GameEngine.Common.Config;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.GameEngine.Common.Unity.Utilities;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Enums.Config;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using ILogger = Assets.BelnoFen.GameEngine.Common.Logging.ILogger;

namespace Assets.BelnoFen.Scripts.UI
{
    public static class GameInitializer
    {
        private const int GameFps = 60;

        /// <summary>
        /// Set at the very start of InitGame, so every later call returns at once.
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        /// Set to true when settings fail to load or hold no language. InitGame never sets it back
        /// to false.
        /// </summary>
        public static bool IsRequiresLanguageSelection { get; set; }

        public static void InitGame()
        {
            if (isInitialized)
            {
                return;
            }

            isInitialized = true;

            Global.IsFocused = true;

            QualitySettings.vSyncCount = 1; // should be enabled to avoid clipping frames within one render frame
            Application.targetFrameRate = GameFps;
            // 1f / 60 gives about 0.0167 seconds per physics step.
            Time.fixedDeltaTime = 1f / GameFps; // set the physics update interval corresponding to 60 FPS

            var mainThread = Thread.CurrentThread;
            // With the invariant culture, formatting and parsing on the main thread no longer
            // depend on the player's OS locale, e.g. 1.5 is never written as 1,5.
            mainThread.CurrentCulture = mainThread.CurrentUICulture = CultureInfo.InvariantCulture;

            // disable xml validation on release
            Global.ForceNoXmlValidation = !Application.isEditor;

            Global.DataPathStaticAbsolute = PathsHelperUnity.GetStaticDataPathForCurrentPlatform();
            // In the editor the static and dynamic data share one folder; in builds dynamic data
            // goes to a generated path.
            if (Application.isEditor)
            {
                Global.DataPathDynamicAbsolute = Global.DataPathStaticAbsolute;
            }
            else
            {
                Global.DataPathDynamicAbsolute = PathHelper.GeneratePathToDynamicData();
            }

            // enable logging to write to log file
            Global.Logger = GameLogging.CreatePrimaryLogger();

            // setup language
            SystemLanguageUtility.SetupSystemLanguage();

            // Registers this thread as the main thread before the threading helper objects are
            // created.
            ThreadValidation.SetMainThread(Thread.CurrentThread);
            // HideAndDontSave hides these objects from the hierarchy, and DontSave objects are not
            // destroyed when a new scene loads.
            new GameObject(nameof(ClientThreadHelperStatic)).AddComponent<ClientThreadHelperStatic>().gameObject.hideFlags =
                HideFlags.HideAndDontSave;
            new GameObject(nameof(ClientThreadHelper)).AddComponent<ClientThreadHelper>().gameObject.hideFlags =
                HideFlags.HideAndDontSave;

            var config = new ConfigDinocide("Settings.xml");
            Global.Config = config;

            var isSettingsLoaded = config.LoadSettings();

            // A missing or unreadable settings file, or an empty Language value, falls back to the
            // system language. That value is stored persistently and the language menu is
            // requested.
            if (!isSettingsLoaded || string.IsNullOrEmpty(config.GetSetting(MiscSetting.Language)))
            {
                config.SetSetting(MiscSetting.Language, Global.SystemLanguage, isTemporary: false);
                GameInitializer.IsRequiresLanguageSelection = true;
                Global.Logger.Write("The game requires selecting language - language menu should be shown",
                                    LogSeverity.Info);
            }

            AudioSystem.Instance.LoadSettings();

            // The minimum log level comes from the settings loaded above, so only messages from
            // here on are filtered by it.
            Global.Logger.MinSeverityToLog = config.GetEnum<LogSeverity>(MiscSetting.MinLogSeverity);
            // Writes the settings back, including any language fallback set above.
            config.SaveSettings();

            VideoSettingsManager.RefreshResolution();

            VirtualFileSystemHelper.LoadOnlyCoreMod(out var isAnyModLoaded);

            CreateGlobalSingleton<CoroutineManager>();
            CreateGlobalSingleton<GameInputUpdater>();
            CreateGlobalSingleton<DinocideMusicManager>();
        }

        /// <summary>
        /// Makes a hidden, unsaved GameObject named after the component type and adds that
        /// component to it. Nothing checks for an existing instance, so each call adds a new
        /// object.
        /// </summary>
        private static void CreateGlobalSingleton<TSingleton>()
            where TSingleton : Component
        {
            var singleton = new GameObject(typeof(TSingleton).Name).AddComponent<TSingleton>();
            singleton.gameObject.hideFlags = HideFlags.HideAndDontSave;
        }
    }
}
