// Stands in for the engine's UnityEngine.Debug: messages go to the console (errors and
// exceptions to standard error).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object _message) { Console.WriteLine(_message); }
        public static void Log(object _message, Object _context) { Log(_message); }
        public static void LogFormat(string _format, params object[] _args) { Log(string.Format(_format, _args)); }
        public static void LogWarning(object _message) { Console.WriteLine("[warning] " + _message); }
        public static void LogWarning(object _message, Object _context) { LogWarning(_message); }
        public static void LogWarningFormat(string _format, params object[] _args) { LogWarning(string.Format(_format, _args)); }
        public static void LogError(object _message) { Console.Error.WriteLine("[error] " + _message); }
        public static void LogError(object _message, Object _context) { LogError(_message); }
        public static void LogErrorFormat(string _format, params object[] _args) { LogError(string.Format(_format, _args)); }
        public static void LogException(Exception _exception) { Console.Error.WriteLine("[exception] " + _exception); }

        public static void Assert(bool _condition)
        {
            if (!_condition) LogError("Assertion failed");
        }
    }
}
