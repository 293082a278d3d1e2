// Stands in for the engine's UnityEngine.Application (version "1.0", OpenURL printing
// "[open] <url>", Quit raising EngineDriver.quitRequested, internetReachability settable for
// tests).
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string version { get { return "1.0"; } }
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
        }
    }
}
