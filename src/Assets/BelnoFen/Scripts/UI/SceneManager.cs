/*
 * Switches Unity scenes behind a fade effect and blocks input during the switch. LoadScene runs
 * the fade with isFadeIn true, and its completion loads the level. A callback on a persistent
 * object runs OnLevelWasLoaded, which releases input and runs the fade with isFadeIn false.
 * isSceneChanging drops requests made during a switch. IsFadeOut stays true from the level load
 * until the second fade completes.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.Scripts.Input;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public static class SceneManager
    {
        /// <summary>
        /// Set when a switch starts and cleared only in OnLevelWasLoaded, so LoadScene calls made
        /// in between are ignored.
        /// </summary>
        private static bool isSceneChanging;
        /// <summary>
        /// Created once and kept across level loads by DontDestroyOnLoad. It holds the fade
        /// component and the level-load callback.
        /// </summary>
        private static GameObject sceneObject;

        /// <summary>
        /// Token that identifies this class to CaptureInput; the same instance must be passed to
        /// ReleaseInput.
        /// </summary>
        private static readonly object captureInputObject = new object();

        public static bool IsFadeOut { get; set; }

        public static void LoadScene(string name)
        {
            if (isSceneChanging)
            {
                Global.Logger.Write("Ignoring switching scene to " + name + ". Already switching on some scene, need to wait for fade in...",
                                    LogSeverity.Warning);
                return;
            }

            Global.Logger.Write("Starting switching scene to " + name, LogSeverity.Debug);

            isSceneChanging = true;
            GameInput.Instance.CaptureInput(captureInputObject);
            EnsureSceneObjectExists();

            var fadeEffect = sceneObject.GetComponent<SceneChangeFadeEffect>();
            if (fadeEffect == null)
            {
                fadeEffect = sceneObject.AddComponent<SceneChangeFadeEffect>();
            }

            // Intro sets a 1 second fade. The component is reused and the value is not reset here,
            // so later transitions keep it.
            if (name == "Intro")
            {
                fadeEffect.FadeDurationSeconds = 1f;
            }

            // The level loads only after the fade completes.
            fadeEffect.ExecuteOnCompleted = () => { Application.LoadLevel(name); };
            fadeEffect.Init(isFadeIn: true);
        }

        private static void EnsureSceneObjectExists()
        {
            if (sceneObject != null)
            {
                return;
            }

            sceneObject = new GameObject("SceneManager");
            // Connects level loads to OnLevelWasLoaded through the persistent object.
            sceneObject.AddComponent<ComponentExecuteActionOnLevelLoad>().Action = OnLevelWasLoaded;
            UnityEngine.Object.DontDestroyOnLoad(sceneObject);
            Global.Logger.Write("Created scene object", LogSeverity.Debug);
        }

        private static void OnLevelWasLoaded()
        {
            // Clearing the flag first lets new LoadScene calls through from this point on.
            isSceneChanging = false;
            IsFadeOut = true;
            // Forces a collection and waits for finalizers after the load, before input is
            // released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GameInput.Instance.ReleaseInput(captureInputObject);
            Global.Logger.Write("Scene switched to " + Application.loadedLevelName, LogSeverity.Debug);
            PauseManager.UnpauseGame();

            // Creates the persistent object again if it no longer exists, before its fade
            // component is fetched.
            EnsureSceneObjectExists();
            var fadeEffect = sceneObject.GetComponent<SceneChangeFadeEffect>();
            if (fadeEffect == null)
            {
                fadeEffect = sceneObject.AddComponent<SceneChangeFadeEffect>();
            }

            if (Application.loadedLevelName == "Intro")
            {
                fadeEffect.FadeDurationSeconds = 1f;
            }

            // Runs the second fade with isFadeIn false; IsFadeOut turns false when it completes.
            fadeEffect.ExecuteOnCompleted = () => { IsFadeOut = false; };
            fadeEffect.Init(isFadeIn: false);
        }
    }
}
