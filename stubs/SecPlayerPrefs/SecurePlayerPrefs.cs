// Stands in for the SecPlayerPrefs helper package: booleans kept in UnityEngine.PlayerPrefs
// (as int 1/0), without its encryption.
using UnityEngine;

namespace SecPlayerPrefs
{
    public static class SecurePlayerPrefs
    {
        public static bool GetBool(string _key, bool _default)
        {
            return PlayerPrefs.HasKey(_key) ? PlayerPrefs.GetInt(_key, 0) != 0 : _default;
        }

        public static void SetBool(string _key, bool _value)
        {
            PlayerPrefs.SetInt(_key, _value ? 1 : 0);
        }
    }
}
