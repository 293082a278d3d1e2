// Stands in for the engine's UnityEngine.Screen (a portrait phone screen, 1080x1920 by default).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static bool fullScreen = true;
        public static float dpi = 420f;
        public static int sleepTimeout;

        public static void SetResolution(int _width, int _height, bool _fullScreen)
        {
            width = _width;
            height = _height;
            fullScreen = _fullScreen;
        }

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
            fullScreen = true;
        }
    }
}
