using System;
using System.Globalization;
using Firebase.Database;
using UnityEngine;

public class PrefLong : Pref
{
    public long content;

    public PrefLong(string _key, MergeType _mergeType, long _default, bool _standalone = false) : base(_key, _mergeType)
    {
        content = _default;
        Init(_standalone);
    }

    /// <summary>
    /// With _count false the value is stored without counting as a change to sync.
    /// </summary>
    public void SetValue(long _value, bool _count = true)
    {
        content = _value;
        Changed(_count);
    }

    // PlayerPrefs has no long: kept as a string.
    protected override void Load()
    {
        content = long.Parse(PlayerPrefs.GetString(key, content.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
    }

    protected override void Store()
    {
        PlayerPrefs.SetString(key, content.ToString(CultureInfo.InvariantCulture));
    }

    protected override object Value
    {
        get { return content; }
    }

    // Higher: the higher number is kept.
    public override void Merge(DataSnapshot _server)
    {
        SetValue(Math.Max(content, ToLong(_server.Value)), false);
    }
}
