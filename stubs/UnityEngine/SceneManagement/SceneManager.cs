// Stand-in for UnityEngine.SceneManagement.SceneManager, written for this project (Dinocide scripts on .NET);
// not Unity's code. Scenes are engine data: the host or a test registers a builder that creates what a scene holds.
// LoadScene takes effect at the start of the next frame, as in the engine: the objects of the old scene are
// destroyed (not the DontDestroyOnLoad ones), the builder runs, then OnLevelWasLoaded(index) is sent.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<string> SceneNames = new List<string>();

        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        private static string pendingSceneName;

        /// <summary>Sets what creates the objects of a scene; its index is the order of registration.</summary>
        public static void RegisterSceneBuilder(string sceneName, Action build)
        {
            if (!SceneNames.Contains(sceneName))
            {
                SceneNames.Add(sceneName);
            }

            Builders[sceneName] = build;
        }

        public static void LoadScene(string sceneName)
        {
            pendingSceneName = sceneName;
        }

        /// <summary>Called by the frame loop when a frame starts: loads the scene asked for during the last frame.</summary>
        internal static void LoadPendingScene()
        {
            var sceneName = pendingSceneName;
            if (sceneName == null)
            {
                return;
            }

            pendingSceneName = null;
            FrameLoop.DestroySceneObjects();
            Application.loadedLevelName = sceneName;
            Time.MarkLevelLoaded();
            if (Builders.TryGetValue(sceneName, out var build))
            {
                build();
            }

            FrameLoop.Broadcast("OnLevelWasLoaded", SceneNames.IndexOf(sceneName));
        }
    }
}
