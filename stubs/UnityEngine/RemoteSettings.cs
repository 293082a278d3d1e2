// Stands in for the engine's UnityEngine.RemoteSettings (remote config from the server): ForceUpdate
// reads key=value lines from the file named by the REMOTE_CONFIG_FILE setting and raises Updated.
// With the setting unset or no such file there are no values and Updated is not raised; a value
// that is not a number gives GetInt's default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        private static Dictionary<string, string> values = new Dictionary<string, string>();

        public static void ForceUpdate()
        {
            values = new Dictionary<string, string>();
            string path = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            if (Updated != null)
            {
                Updated();
            }
        }

        public static int GetInt(string _key, int _default = 0)
        {
            string v;
            int n;
            return values.TryGetValue(_key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : _default;
        }

        public static bool GetBool(string _key, bool _default = false)
        {
            string v;
            return values.TryGetValue(_key, out v) ? (v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase)) : _default;
        }

        public static string GetString(string _key, string _default = "")
        {
            string v;
            return values.TryGetValue(_key, out v) ? v : _default;
        }
    }
}
