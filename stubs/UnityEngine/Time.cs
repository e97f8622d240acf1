// Stand-in for UnityEngine.Time, written for this project (Dinocide scripts on .NET); not Unity's code.
// The frame loop advances it by the length of each frame it runs; nothing reads the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        private const float DefaultFixedDeltaTime = 0.02f;

        static Time()
        {
            fixedDeltaTime = DefaultFixedDeltaTime;
            timeScale = 1f;
        }

        public static float time { get; private set; }

        public static float deltaTime { get; internal set; }

        internal static float unscaledDeltaTime { get; private set; }

        public static float fixedDeltaTime { get; set; }

        public static float timeScale { get; set; }

        public static float realtimeSinceStartup { get; private set; }

        public static float timeSinceLevelLoad
        {
            get { return time - levelLoadTime; }
        }

        public static int frameCount { get; private set; }

        private static float levelLoadTime;

        internal static void Advance(float frameSeconds)
        {
            unscaledDeltaTime = frameSeconds;
            deltaTime = frameSeconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frameSeconds;
            frameCount++;
        }

        internal static void MarkLevelLoaded()
        {
            levelLoadTime = time;
        }
    }
}
