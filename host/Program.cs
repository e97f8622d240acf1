// The start of the game on .NET: does the Unity player's part and no more. It loads the game's first scene, the
// MainMenu scene (see FirstScene), runs the frame loop at 60 frames a second of real time for the given number of frames
// (default 300), says what the start shows (the selected control, the language, the music playing), then quits through
// Application.Quit so Main.OnApplicationQuit runs.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dinocide.Host
{
    public static class Program
    {
        private const int DefaultFrames = 300;

        private const float FrameSeconds = 1f / 60f;

        public static int Main(string[] args)
        {
            var frames = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : DefaultFrames;

            FirstScene.Load();
            var clock = Stopwatch.StartNew();
            for (var frame = 0; frame < frames && !FrameLoop.IsQuitting; frame++)
            {
                FrameLoop.RunFrame(FrameSeconds);
                Thread.Sleep(Math.Max(0, (int)((frame + 1) * FrameSeconds * 1000f - clock.ElapsedMilliseconds)));
            }

            var selected = EventSystem.current.currentSelectedGameObject.transform;
            var music = MusicSource.Instance.GetComponent<AudioSource>();
            Console.WriteLine("Shown: " + selected.root.name + " with " + selected.name + " selected in language "
                              + Global.Localization.CurrentLanguage + "; music: "
                              + (music.isPlaying ? MusicSource.Instance.CurrentMusicTrack.ToString() : "none"));
            Application.Quit();
            Console.WriteLine("Dinocide ran " + Time.frameCount + " frames and quit.");
            return 0;
        }
    }
}
