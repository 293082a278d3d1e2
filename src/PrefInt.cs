using System;
using Firebase.Database;
using UnityEngine;

public class PrefInt : Pref
{
    public int content;

    public PrefInt(string _key, MergeType _mergeType, int _default, bool _standalone = false) : base(_key, _mergeType)
    {
        content = _default;
        Init(_standalone);
    }

    /// <summary>
    /// With _count false the value is stored without counting as a change to sync.
    /// </summary>
    public void SetValue(int _value, bool _count = true)
    {
        content = _value;
        Changed(_count);
    }

    protected override void Load()
    {
        content = PlayerPrefs.GetInt(key, content);
    }

    protected override void Store()
    {
        PlayerPrefs.SetInt(key, content);
    }

    protected override object Value
    {
        get { return content; }
    }

    // Higher and Count: the higher number is kept.
    public override void Merge(DataSnapshot _server)
    {
        SetValue(Math.Max(content, ToInt(_server.Value)), false);
    }
}
