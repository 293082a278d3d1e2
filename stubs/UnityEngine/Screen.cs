// Stands in for the engine's UnityEngine.Screen (a portrait phone screen, 1080x1920 by default).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static bool fullScreen = true;

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
            fullScreen = true;
        }
    }
}
