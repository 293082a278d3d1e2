using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Local player profile: one record per campaign level plus records for the two survival modes and
/// battle.
/// </summary>
public class Profile
{
    public string id = string.Empty;

    public List<Record> records;

    public PrefInt level;

    public bool clouded;

    public Record endless_normal;

    public Record endless_notime;

    public Record battle;

    public static Profile
        currentProfile,
        creatingProfile;

    public Profile(string _id)
    {
        id = _id;

        // Carreguem els registres
        records = new List<Record>();
        // Sempre anirà pel mateix, rellevant al puzzlesync que ja hi ha un sort de Dictionary amb la id de nivell aqui
        for (int i = 0; i < LevelSystem.levelCount; i++)
        {
            records.Add(new Record(this, i));
        }
        endless_normal = new Record("survival");
        endless_notime = new Record("z_survival");
        battle = new Record("battle");

        // Carreguem el nivell actual
        level = SaveCentral.GetPref("level") as PrefInt;
    }

    // Retorna l'estrelles d'or del perfil
    public int goldStars { get { return CalculateStars(); } }

    /// <summary>
    /// Counts levels with three stars; levels with 1 or 2 stars add nothing.
    /// </summary>
    int CalculateStars()
    {
        int stars = 0;

        for (int i = 0; i < records.Count; i++)
        {
            if (records[i].stars == 3)
                stars += 1;
        }

        return stars;
    }

    public static long NowSeconds()
    {
        return GetSeconds(System.DateTime.Now);
    }

    static long GetSeconds(System.DateTime date)
    {
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Seconds since the Unix epoch in UTC, truncated toward zero.
        return (long)(date.ToUniversalTime() - epoch).TotalSeconds;
    }

    static void CreateUser(bool _setCurrent = false)
    {
        Debug.Log("[PROFILE]: Creating new profile");

        // Device id plus a tick count, so a second profile made on the same device gets a
        // different id.
        string userID = Helpers.uniqueID_time;

        Profile p = new Profile(userID);
        if (_setCurrent)
        {
            SetCurrentProfile(p);
        }
        p.Save();
    }

    public static void SetCurrentProfile(Profile _profile)
    {
        Debug.Log("[PROFILE] Setting current profile " + _profile.id);

        currentProfile = _profile;

        PlayerPrefs.SetString("currentUser", _profile.id);
    }

    public static void Initialize()
	{
        if (!PlayerPrefs.HasKey("currentUser"))
        {
            CreateUser(true);
        }
        else
        {
            Debug.Log("Has current user");

            string id = PlayerPrefs.GetString("currentUser");
            Profile p = new Profile(id);
            p.Load();
            SetCurrentProfile(p);
        }
    }

    public Record.RecordSyncResult RefreshRecord(int _level, bool _win, int _rounds, float _time, int _errors)
    {
        // Primer ho mirem perquè no seran les mateixes estrelles segons li posis un nivell més, que s'ha d'actualitzar la variablç bz
        bool passed = (_win && records[_level].GetLevel().Stars(_time, _rounds) > 0);
        Record.RecordSyncResult result = records[_level].UpdateRecord(_rounds, _time, _errors, true);
        Analytics.FinishedCampaign(records[_level], passed, _rounds, _time, _errors);

        // Si ho ha guanyat, puja el nivell
        if (passed)
        {
            // Provem de pujar el nivell
            if (_level > level.content)
            {
                level.SetValue(_level);
            }
            Interface.instance.CheckConst(_level);

            // Primer actualitzem el save, sinó no podrá canviar de nivell fins al final del joc
            Save();
        }

        // Actualitzem la Interface (estuff minimamente delicat perquè poden haver-hi dos isNew's simultanis, però de moment en surto)
        int zoneIndex = Zone.ZoneIndexForLevel(_level);

        IfcZone.zoneInstances[zoneIndex].Refresh();

        // Si està completada la zona es refresquen els botons de la esquerra i de la dreta de l'IfcZone per si han de treure la marca negra perquè ja es pot funcionar
        if (_level == (Zone.ZoneIndex(zoneIndex) + Zone.ZoneCount(zoneIndex) - 1) && zoneIndex < 4)
        {
            IfcZone.zoneInstances[zoneIndex + 1].Refresh();
        }

        return result;
    }

    public Record.RecordSyncResult ProcessSurvival(int _score, float _time, int _errors)
    {
        Record.RecordSyncResult result = endless_normal.UpdateRecord(_score, _time, _errors, true);
        Analytics.FinishedSurvival(endless_normal, _score, _time, _errors);
        return result;
    }

    public Record.RecordSyncResult ProcessZen(int _score, float _time, int _errors)
    {
        Record.RecordSyncResult result = endless_notime.UpdateRecord(_score, _time, _errors, true);
        Analytics.FinishedZen(endless_notime, _score, _time, _errors);
        return result;
    }

    public Record.RecordSyncResult ProcessBattle()
    {
        Record.RecordSyncResult result = battle.UpdateRecord(0, 0, 0, true);
        Analytics.FinishedBattle(battle);
        return result;
    }

    public void Save()
    {
        Debug.Log("SAVE PROFILE " + id);
        // El nivell ja es guarda on hi ha significat
        PlayerPrefs.SetInt(id + "_clouded", clouded ? 1 : 0);
    }

    public void Load()
    {
        Debug.Log("LOAD PROFILE " + id);
        // Es queda el millor nivell
        level.SetValue(Mathf.Max(PlayerPrefs.GetInt(id + "_level", -1), level.content), false);
        clouded = PlayerPrefs.GetInt(id + "_clouded", 0) > 0;
    }
}
