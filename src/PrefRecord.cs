using System;
using System.Collections.Generic;
using System.Globalization;
using Firebase.Database;
using UnityEngine;

/// <summary>
/// A level's record: the best run, and the games played and tries of this device (m_timesPlayed,
/// m_tries) and of the other devices (the Base fields). m_stackSum and m_stackCount hold the values
/// of the stacked games of every device, m_stackSumBase and m_stackCountBase the other devices'
/// share. In the cloud each device keeps its own counts, so adding them up never counts one twice.
/// </summary>
public class PrefRecord : Pref
{
    public float m_time;
    public int m_rounds;
    public int m_errors;
    public int m_timesPlayed;
    public int m_timesPlayedBase;
    public int m_tries;
    public int m_triesBase;
    public float m_stackSum;
    public int m_stackCount;
    public float m_stackSumBase;
    public int m_stackCountBase;

    // Campaign level index; -1 for the survival, zen and battle records.
    public int level;

    // What the next Save() does: store the record, and count it as a change to sync.
    bool dirty;
    bool sync;

    // This device's id, read once: each read of Helpers.uniqueID makes several Android calls.
    static string device;
    static string Device
    {
        get { return device ?? (device = Helpers.uniqueID); }
    }

    public PrefRecord(string _key, MergeType _mergeType, int _level, bool _standalone = false) : base(_key, _mergeType)
    {
        level = _level;
        Init(_standalone);
    }

    /// <summary>
    /// One game played, its value stacked for the average.
    /// </summary>
    public void StackGame(float _value)
    {
        m_timesPlayed++;
        m_stackSum += _value;
        m_stackCount++;
        SetDirty(true, true);
    }

    /// <summary>
    /// A game played whose value is not stacked: it counts as played but stays out of the average.
    /// </summary>
    public void SetDeferred()
    {
        m_timesPlayed++;
    }

    public void SetDirty(bool _dirty, bool _sync)
    {
        dirty = _dirty;
        sync = _sync;
    }

    public void Save()
    {
        if (dirty)
        {
            Changed(sync);
        }
        dirty = false;
        sync = false;
    }

    public void SaveTries()
    {
        Changed(true);
    }

    float[] Fields()
    {
        return new float[] { m_time, m_rounds, m_errors, m_timesPlayed, m_timesPlayedBase, m_tries, m_triesBase, m_stackSum, m_stackCount, m_stackSumBase, m_stackCountBase };
    }

    protected override void Load()
    {
        string[] s = PlayerPrefs.GetString(key).Split('|');
        float[] f = new float[s.Length];
        for (int i = 0; i < s.Length; i++)
        {
            f[i] = float.Parse(s[i], CultureInfo.InvariantCulture);
        }
        m_time = f[0];
        m_rounds = (int)f[1];
        m_errors = (int)f[2];
        m_timesPlayed = (int)f[3];
        m_timesPlayedBase = (int)f[4];
        m_tries = (int)f[5];
        m_triesBase = (int)f[6];
        m_stackSum = f[7];
        m_stackCount = (int)f[8];
        m_stackSumBase = f[9];
        m_stackCountBase = (int)f[10];
    }

    protected override void Store()
    {
        float[] f = Fields();
        string[] s = new string[f.Length];
        for (int i = 0; i < f.Length; i++)
        {
            s[i] = f[i].ToString("R", CultureInfo.InvariantCulture);
        }
        PlayerPrefs.SetString(key, string.Join("|", s));
    }

    protected override object Value
    {
        get { return null; }
    }

    /// <summary>
    /// Adds the best run under path + key, and this device's counts under its own device id.
    /// </summary>
    public override void UploadReq(Dictionary<string, object> _updates, string _path)
    {
        if (mergeType == MergeType.Local)
        {
            return;
        }
        string p = _path + key + "/";
        _updates[p + "time"] = (double)m_time;
        _updates[p + "rounds"] = m_rounds;
        _updates[p + "errors"] = m_errors;
        string d = p + "devices/" + Device + "/";
        _updates[d + "played"] = m_timesPlayed;
        _updates[d + "tries"] = m_tries;
        _updates[d + "sum"] = (double)(m_stackSum - m_stackSumBase);
        _updates[d + "count"] = m_stackCount - m_stackCountBase;
    }

    /// <summary>
    /// Keeps the better run, takes the other devices' counts as they are on the server, and this
    /// device's own counts where the server has more of them (a reinstall on the same device).
    /// </summary>
    public override void Merge(DataSnapshot _server)
    {
        if (_server.HasChild("rounds") && ServerIsBetter(ToInt(_server.Child("rounds").Value), ToFloat(_server.Child("time").Value), ToInt(_server.Child("errors").Value)))
        {
            m_rounds = ToInt(_server.Child("rounds").Value);
            m_time = ToFloat(_server.Child("time").Value);
            m_errors = ToInt(_server.Child("errors").Value);
        }

        float ownSum = m_stackSum - m_stackSumBase;
        int ownCount = m_stackCount - m_stackCountBase;
        m_timesPlayedBase = 0;
        m_triesBase = 0;
        m_stackSumBase = 0;
        m_stackCountBase = 0;
        if (_server.HasChild("devices"))
        {
            string me = Device;
            foreach (DataSnapshot d in _server.Child("devices").Children)
            {
                int played = ToInt(d.Child("played").Value);
                int tries = ToInt(d.Child("tries").Value);
                float sum = ToFloat(d.Child("sum").Value);
                int count = ToInt(d.Child("count").Value);
                if (d.Key == me)
                {
                    m_timesPlayed = Math.Max(m_timesPlayed, played);
                    m_tries = Math.Max(m_tries, tries);
                    if (count > ownCount)
                    {
                        ownSum = sum;
                        ownCount = count;
                    }
                }
                else
                {
                    m_timesPlayedBase += played;
                    m_triesBase += tries;
                    m_stackSumBase += sum;
                    m_stackCountBase += count;
                }
            }
        }
        m_stackSum = ownSum + m_stackSumBase;
        m_stackCount = ownCount + m_stackCountBase;
        Store();
    }

    // The same comparison as a game played here (Record.UpdateRecord).
    bool ServerIsBetter(int _rounds, float _time, int _errors)
    {
        Record.RecordSyncResult r = level >= 0
            ? new Record(null, level).Compare(_rounds, _time, _errors)
            : Record.Compare_Rounds_Time_Errors(_rounds, _time, _errors, m_rounds, m_time, m_errors);
        return r == Record.RecordSyncResult.BestNew;
    }
}
