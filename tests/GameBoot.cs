using System;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dinocide.Tests
{
    /// <summary>
    /// Boots the game in this process once, as the host does (its first scene, the MainMenu scene with Main), with HOME in a fresh
    /// folder, and drives frames for the tests that need the booted game.
    /// </summary>
    internal static class GameBoot
    {
        /// <summary>
        /// 60 frames per simulated second. RunSeconds and the tests' loops count in these steps.
        /// </summary>
        public const float FrameSeconds = 1f / 60f;

        public static string Home { get; private set; }

        public static string DynamicDataPath
        {
            // Saves and logs go under HOME, here the fresh folder made at boot.
            get { return Path.Combine(Home, ".config", "BelnoFenStudio", "Dinocide"); }
        }

        public static void EnsureBooted()
        {
            // Main.Instance being set means the game has already booted in this process.
            if (Main.Instance != null)
            {
                // the test runner may use another thread for each test: the one that drives the frames is the main one
                ThreadValidation.SetMainThread(Thread.CurrentThread);
                return;
            }

            // A new folder for each process keeps saves and logs from mixing with other runs.
            Home = Path.Combine(Path.GetTempPath(), "dinocide-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            // HOME must be set before the first scene loads, because the game's data path is
            // derived from it.
            Environment.SetEnvironmentVariable("HOME", Home);
            Dinocide.Host.FirstScene.Load();
            RunFrames(1);
        }

        public static void RunFrames(int count, float frameSeconds = FrameSeconds)
        {
            ThreadValidation.SetMainThread(Thread.CurrentThread);
            for (var i = 0; i < count; i++)
            {
                FrameLoop.RunFrame(frameSeconds);
            }
        }

        public static void RunSeconds(float seconds)
        {
            // This rounds up, so at least the given time passes. For example, 0.51 s is 31 frames.
            RunFrames((int)Math.Ceiling(seconds / FrameSeconds));
        }

        public static string WaitForLog(string text)
        {
            // Single throws unless exactly one log file exists.
            var path = Directory.GetFiles(Path.Combine(DynamicDataPath, "Logs")).Single();
            for (var attempt = 0;; attempt++)
            {
                // FileShare.ReadWrite lets the file be read while the game still holds it open for
                // writing.
                using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    var log = reader.ReadToEnd();
                    // After 51 reads, about 2.5 s of sleeps, the log is returned whether or not it
                    // holds the text, so callers must check it themselves.
                    if (log.Contains(text) || attempt == 50)
                    {
                        return log;
                    }
                }

                Thread.Sleep(50);
            }
        }
    }
}
