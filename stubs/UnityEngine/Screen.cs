// Stand-in for UnityEngine.Screen, written for this project (Dinocide scripts on .NET); not Unity's code.
// One display with the resolutions a host or test gives it; SetResolution changes the window's size and mode.
namespace UnityEngine
{
    public static class Screen
    {
        static Screen()
        {
            resolutions = new[]
                              {
                                  new Resolution { width = 1280, height = 720 },
                                  new Resolution { width = 1920, height = 1080 }
                              };
            width = 1280;
            height = 720;
        }

        public static Resolution[] resolutions { get; set; }

        public static int width { get; private set; }

        public static int height { get; private set; }

        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
