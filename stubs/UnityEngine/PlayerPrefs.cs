// Stands in for the engine's UnityEngine.PlayerPrefs: key/value storage in the file named by the
// PLAYERPREFS_FILE setting (default "playerprefs.txt" in the working folder). Read on first
// use; written whole on every change, so a killed process keeps what was set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Values are kept with a type letter: i int, f float, s string.
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return StandIn.Setting("PLAYERPREFS_FILE", "playerprefs.txt"); }
        }

        /// <summary>Drops what was loaded, so the next use reads the file again (for tests).</summary>
        public static void Reload()
        {
            values = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                string path = FilePath;
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab < 0) continue;
                        values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                }
                return values;
            }
        }

        private static void Set(string _key, string _typed)
        {
            Values[_key] = _typed;
            Save();
        }

        private static string Get(string _key, char _type)
        {
            string v;
            if (!Values.TryGetValue(_key, out v) || v.Length == 0 || v[0] != _type) return null;
            return v.Substring(1);
        }

        public static void SetInt(string _key, int _value) { Set(_key, "i" + _value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string _key, string _value) { Set(_key, "s" + (_value ?? "")); }

        public static string GetString(string _key) { return GetString(_key, ""); }

        public static int GetInt(string _key, int _default)
        {
            string v = Get(_key, 'i');
            return v == null ? _default : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string _key, string _default)
        {
            string v = Get(_key, 's');
            return v ?? _default;
        }

        public static bool HasKey(string _key)
        {
            return Values.ContainsKey(_key);
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in Values) sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
            StandIn.WriteWhole(FilePath, sb.ToString());
        }

        private static string Escape(string _s)
        {
            return _s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string _s)
        {
            StringBuilder sb = new StringBuilder(_s.Length);
            for (int i = 0; i < _s.Length; i++)
            {
                char c = _s[i];
                if (c == '\\' && i + 1 < _s.Length)
                {
                    char n = _s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
