// Stands in for the engine's UnityEngine.Debug: messages go to the console (errors and
// exceptions to standard error).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object _message) { Console.WriteLine(_message); }
        public static void LogFormat(string _format, params object[] _args) { Log(string.Format(_format, _args)); }
        public static void LogError(object _message) { Console.Error.WriteLine("[error] " + _message); }
        public static void LogException(Exception _exception) { Console.Error.WriteLine("[exception] " + _exception); }
    }
}
