using System;
using System.Collections.Generic;
using System.Globalization;
using Firebase.Database;
using UnityEngine;

/// <summary>
/// A saved value, kept in PlayerPrefs under its key; unless Local it is also uploaded to the cloud
/// save and merged with it.
/// </summary>
public abstract class Pref
{
    /// <summary>
    /// How a server value meets the local one in a merge, so that a merge never loses progress.
    /// </summary>
    public enum MergeType
    {
        // Never leaves the device.
        Local,
        // The higher number wins (the level reached).
        Higher,
        // True when either side is true (purchases, done flags).
        Either,
        // The better record; games played and tries of every device added up.
        Best,
        // The save counter: uploaded and merged as Higher, but its own changes are not counted.
        Count
    }

    public string key;
    public MergeType mergeType;

    protected Pref(string _key, MergeType _mergeType)
    {
        key = _key;
        mergeType = _mergeType;
    }

    /// <summary>
    /// Run at the end of each constructor, once the default is set: loads the stored value. A
    /// standalone pref is kept by its maker only; the others are listed in SaveCentral.prefs.
    /// </summary>
    protected void Init(bool _standalone)
    {
        if (PlayerPrefs.HasKey(key))
        {
            Load();
        }
        if (!_standalone)
        {
            SaveCentral.prefs[key] = this;
        }
    }

    protected abstract void Load();

    protected abstract void Store();

    // The value as uploaded.
    protected abstract object Value { get; }

    /// <summary>
    /// Merges the server's node of this pref into the local value and stores it. Kinds that a type
    /// has no rule for keep the local value.
    /// </summary>
    public virtual void Merge(DataSnapshot _server)
    {
    }

    public virtual void UploadReq(Dictionary<string, object> _updates, string _path)
    {
        if (mergeType != MergeType.Local)
        {
            _updates[_path + key] = Value;
        }
    }

    /// <summary>
    /// Stores the value; a counted change of a synced pref is a change to upload.
    /// </summary>
    protected void Changed(bool _count)
    {
        Store();
        if (_count && mergeType != MergeType.Local && mergeType != MergeType.Count)
        {
            SaveCentral.CountChange();
        }
    }

    // Server values come as long, double, string or bool.
    protected static int ToInt(object _value)
    {
        return Convert.ToInt32(_value, CultureInfo.InvariantCulture);
    }

    protected static long ToLong(object _value)
    {
        return Convert.ToInt64(_value, CultureInfo.InvariantCulture);
    }

    protected static float ToFloat(object _value)
    {
        return Convert.ToSingle(_value, CultureInfo.InvariantCulture);
    }
}
