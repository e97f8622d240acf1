// Stand-in for UnityEngine.Application, written for this project (Dinocide scripts on .NET); not Unity's code.
// A Linux player beside the host's binary; Quit sends OnApplicationQuit and stops the frame loop;
// OpenURL records the address instead of opening a browser; LoadLevel loads a scene through SceneManager;
// CaptureScreenshot writes a blank image of the screen's size (nothing is rendered).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string dataPath
        {
            get { return Path.Combine(System.AppContext.BaseDirectory, "Dinocide_Data"); }
        }

        /// <summary>
        /// This starts at 0 in this stub, while Unity's default is -1.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static string loadedLevelName { get; internal set; }

        /// <summary>The addresses OpenURL was asked to open, in order.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();

        public static void Quit()
        {
            if (FrameLoop.IsQuitting)
            {
                return;
            }

            FrameLoop.IsQuitting = true;
            FrameLoop.Broadcast("OnApplicationQuit");
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        public static void CaptureScreenshot(string filename)
        {
            BlankImageFile.WritePng(filename, Screen.width, Screen.height);
        }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }
    }
}
