using System;
using System.Globalization;
using Firebase.Database;
using UnityEngine;

public class PrefBool : Pref
{
    public bool content;

    public PrefBool(string _key, MergeType _mergeType, bool _default, bool _standalone = false) : base(_key, _mergeType)
    {
        content = _default;
        Init(_standalone);
    }

    /// <summary>
    /// With _count false the value is stored without counting as a change to sync.
    /// </summary>
    public void SetValue(bool _value, bool _count = true)
    {
        content = _value;
        Changed(_count);
    }

    protected override void Load()
    {
        content = PlayerPrefs.GetInt(key, content ? 1 : 0) != 0;
    }

    protected override void Store()
    {
        PlayerPrefs.SetInt(key, content ? 1 : 0);
    }

    protected override object Value
    {
        get { return content; }
    }

    // Either: a purchase or done flag that one side has is kept.
    public override void Merge(DataSnapshot _server)
    {
        SetValue(content || Convert.ToBoolean(_server.Value, CultureInfo.InvariantCulture), false);
    }
}
