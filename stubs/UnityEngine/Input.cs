// Stand-in for UnityEngine.Input, written for this project (Dinocide scripts on .NET); not Unity's code.
// Keys held down are set by the host or a test (SetKey); like the engine, a frame sees the state as it was when the frame
// began, and "down"/"up" are true only in the first frame that sees the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>The keys held now, as the host or a test set them.</summary>
        private static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();

        /// <summary>The keys held as the frame <see cref="sampledFrame"/> sees them.</summary>
        private static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

        /// <summary>The keys held as the frame before <see cref="sampledFrame"/> saw them.</summary>
        private static HashSet<KeyCode> previousFrameKeys = new HashSet<KeyCode>();

        private static int sampledFrame = -1;

        public static bool GetKey(KeyCode key)
        {
            SampleFrame();
            return frameKeys.Contains(key);
        }

        internal static bool GetKeyDown(KeyCode key)
        {
            SampleFrame();
            return frameKeys.Contains(key) && !previousFrameKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            SampleFrame();
            return !frameKeys.Contains(key) && previousFrameKeys.Contains(key);
        }

        /// <summary>Presses or releases a key (the host's keyboard, or a test); frames from the next one on see it.</summary>
        public static void SetKey(KeyCode key, bool isDown)
        {
            SampleFrame();
            if (isDown)
            {
                HeldKeys.Add(key);
            }
            else
            {
                HeldKeys.Remove(key);
            }
        }

        /// <summary>Releases every key at once, with no "up" reported.</summary>
        public static void ResetInputAxes()
        {
            HeldKeys.Clear();
            frameKeys.Clear();
            previousFrameKeys.Clear();
            sampledFrame = Time.frameCount;
        }

        /// <summary>
        /// Brings the frame's view up to date: the first look (or change) in a frame takes the keys held now as that frame's
        /// state, and the state of the frame before. Every change passes here first, so a frame in which nothing looked
        /// nor changed had the same keys as now.
        /// </summary>
        private static void SampleFrame()
        {
            var frame = Time.frameCount;
            if (frame == sampledFrame)
            {
                return;
            }

            var previous = frame == sampledFrame + 1 ? frameKeys : new HashSet<KeyCode>(HeldKeys);
            previousFrameKeys = previous;
            frameKeys = new HashSet<KeyCode>(HeldKeys);
            sampledFrame = frame;
        }
    }
}
