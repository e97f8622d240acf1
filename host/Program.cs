// The start of the game on .NET: does the Unity player's part and no more. It builds what the game's first
// scene holds (an object with Main, see FirstScene), runs the frame loop at 60 frames a second for the given number of frames
// (default 300), then quits through Application.Quit so Main.OnApplicationQuit runs.
using System;
using System.Globalization;
using UnityEngine;

namespace Dinocide.Host
{
    public static class Program
    {
        private const int DefaultFrames = 300;

        private const float FrameSeconds = 1f / 60f;

        public static int Main(string[] args)
        {
            var frames = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : DefaultFrames;

            FirstScene.Build();
            for (var frame = 0; frame < frames && !FrameLoop.IsQuitting; frame++)
            {
                FrameLoop.RunFrame(FrameSeconds);
            }

            Application.Quit();
            Console.WriteLine("Dinocide ran " + Time.frameCount + " frames and quit.");
            return 0;
        }
    }
}
