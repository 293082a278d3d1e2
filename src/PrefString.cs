using UnityEngine;

public class PrefString : Pref
{
    public string content;

    public PrefString(string _key, MergeType _mergeType, string _default, bool _standalone = false) : base(_key, _mergeType)
    {
        content = _default;
        Init(_standalone);
    }

    /// <summary>
    /// With _count false the value is stored without counting as a change to sync.
    /// </summary>
    public void SetValue(string _value, bool _count = true)
    {
        content = _value;
        Changed(_count);
    }

    // A null value is stored as "".
    protected override void Load()
    {
        content = PlayerPrefs.GetString(key, content);
    }

    protected override void Store()
    {
        PlayerPrefs.SetString(key, content);
    }

    protected override object Value
    {
        get { return content; }
    }
}
