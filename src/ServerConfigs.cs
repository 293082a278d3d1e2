using System;
using UnityEngine;

/// <summary>
/// The game's remote config, read through the engine's remote settings. Values are asked once per
/// start; until they arrive, and for keys they lack, the callers' defaults stand.
/// </summary>
public static class ServerConfigs
{
    static Action callbacks;
    static bool asked = false;
    static bool arrived = false;

    public static void Initialize()
    {
        asked = false;
        arrived = false;
        RemoteSettings.Updated -= Updated;
        RemoteSettings.Updated += Updated;
    }

    /// <summary>
    /// Called every menu frame; asks for the values the first time only.
    /// </summary>
    public static void TryConnect()
    {
        if (!asked)
        {
            asked = true;
            RemoteSettings.ForceUpdate();
        }
    }

    static void Updated()
    {
        arrived = true;
        if (callbacks != null)
        {
            callbacks();
        }
    }

    /// <summary>
    /// The callback runs each time values arrive; at once if they already have.
    /// </summary>
    public static void RegisterCallback(Action _callback)
    {
        callbacks += _callback;
        if (arrived)
        {
            _callback();
        }
    }

    public static int GetInt(string _key, int _default)
    {
        return arrived ? RemoteSettings.GetInt(_key, _default) : _default;
    }

    public static bool GetBool(string _key, bool _default = false)
    {
        return arrived ? RemoteSettings.GetBool(_key, _default) : _default;
    }

    public static string GetString(string _key, string _default)
    {
        return arrived ? RemoteSettings.GetString(_key, _default) : _default;
    }
}
