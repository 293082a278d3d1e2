using System;
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;

/// <summary>
/// Holds every saved pref of the game by key, marks the changes to sync and merges the cloud
/// save into the local one.
/// </summary>
public static class SaveCentral
{
    public static bool initialized = false;
    public static Dictionary<string, Pref> prefs = new Dictionary<string, Pref>();

    // The sync version, moved only by a sync (so it equals the server's count only while no other
    // device has uploaded since), and the count last seen on (or sent to) the server.
    public static PrefInt saveCount;
    public static PrefInt saveCountServer;
    // Set by a local change of a synced pref, cleared when an upload ends well.
    static PrefBool saveChanged;

    // Raised after a merge changed the local save.
    public static Action onMerge;

    /// <summary>
    /// Runs after LevelSystem.Initialize: makes every pref with a new player's default and loads
    /// what is stored.
    /// </summary>
    public static void Initialize()
    {
        prefs = new Dictionary<string, Pref>();

        saveCount = new PrefInt("saveCount", Pref.MergeType.Local, 0);
        saveCountServer = new PrefInt("saveCountServer", Pref.MergeType.Count, 0);
        saveChanged = new PrefBool("saveChanged", Pref.MergeType.Local, false);

        // Options stay on the device.
        new PrefBool("gCenter", Pref.MergeType.Local, false);
        new PrefBool("colorHelp", Pref.MergeType.Local, false);
        new PrefInt("language", Pref.MergeType.Local, 0);
        new PrefBool("music", Pref.MergeType.Local, true);
        new PrefBool("sound", Pref.MergeType.Local, true);
        new PrefBool("hints", Pref.MergeType.Local, false);
        new PrefBool("lefty", Pref.MergeType.Local, false);
        new PrefBool("notime", Pref.MergeType.Local, false);
        new PrefBool("notifs", Pref.MergeType.Local, true);
        new PrefLong("premDay", Pref.MergeType.Local, 0);
        new PrefInt("premDayAds", Pref.MergeType.Local, 0);
        new PrefBool("premDayDone", Pref.MergeType.Local, false);

        // Progress: purchases, done flags, level and records.
        new PrefBool("rateDone", Pref.MergeType.Either, false);
        new PrefBool("facebookDone", Pref.MergeType.Either, false);
        new PrefBool("twitterDone", Pref.MergeType.Either, false);
        new PrefBool("doneTutorial", Pref.MergeType.Either, false);
        new PrefBool("premium", Pref.MergeType.Either, false);
        new PrefBool("premium1", Pref.MergeType.Either, false);
        new PrefBool("premium2", Pref.MergeType.Either, false);
        new PrefBool("premium4", Pref.MergeType.Either, false);
        new PrefInt("level", Pref.MergeType.Higher, -1);
        for (int i = 0; i < Level.levels.Count; i++)
        {
            new PrefRecord(Level.levels[i].id, Pref.MergeType.Best, i);
        }
        new PrefRecord("survival", Pref.MergeType.Best, -1);
        new PrefRecord("z_survival", Pref.MergeType.Best, -1);
        new PrefRecord("battle", Pref.MergeType.Best, -1);

        initialized = true;
    }

    public static Pref GetPref(string _key)
    {
        return prefs[_key];
    }

    public static int GetInt(string _key)
    {
        return PlayerPrefs.GetInt(_key, 0);
    }

    public static void SetInt(string _key, int _value)
    {
        PlayerPrefs.SetInt(_key, _value);
    }

    /// <summary>
    /// A synced pref changed.
    /// </summary>
    public static void CountChange()
    {
        saveChanged.SetValue(true, false);
    }

    /// <summary>
    /// True while there are changes that no upload has taken.
    /// </summary>
    public static bool NeedsUpdate()
    {
        return saveChanged.content;
    }

    /// <summary>
    /// Merges the server's copy of the save (null or empty when it has none) into every synced
    /// pref, then uploads the result with both counts past the higher one.
    /// </summary>
    public static void Merge(DataSnapshot _server)
    {
        foreach (Pref p in prefs.Values)
        {
            if (p.mergeType != Pref.MergeType.Local && _server != null && _server.HasChild(p.key))
            {
                p.Merge(_server.Child(p.key));
            }
        }

        int next = Math.Max(saveCount.content, saveCountServer.content) + 1;
        saveCount.SetValue(next, false);
        saveCountServer.SetValue(next, false);

        Octahedron.Upload(_server);

        if (onMerge != null)
        {
            onMerge();
        }
    }

    public static void EndedUpload(bool _ok)
    {
        if (_ok)
        {
            saveChanged.SetValue(false, false);
        }
    }
}
