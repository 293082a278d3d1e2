// Stands in for the engine's UnityEngine.Application (version "1.0", OpenURL printing
// "[open] <url>", Quit raising EngineDriver.quitRequested, internetReachability settable for
// tests).
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.example.mirror"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static string persistentDataPath { get { return Environment.CurrentDirectory; } }
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string _url)
        {
            Console.WriteLine("[open] " + _url);
        }

        public static void Quit()
        {
            EngineDriver.quitRequested = true;
        }

        internal static void Reset()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            systemLanguage = SystemLanguage.English;
        }
    }
}
