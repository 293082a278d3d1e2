/*
 * Tests how SaveCentral decides on uploads and merges a cloud copy, and how ServerConfigs serves
 * remote values. Each SaveCentral test starts with Fresh, which sets the device id to "dev-a",
 * gives the player fresh files and initializes LevelSystem and SaveCentral in that order.
 * MergeServer writes values into user u1's cloud copy through FirebaseDatabase, points Octahedron
 * at that user, reads the copy back and merges it on the engine via EngineDriver.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Firebase.Database;
using UnityEngine;
using Xunit;

public class SavingTests
{
    // A new player: own PlayerPrefs and cloud files, this device "dev-a".
    static void Fresh()
    {
        Environment.SetEnvironmentVariable("DEVICE_ID", "dev-a");
        TestSettings.FreshFiles("saving");
        LevelSystem.Initialize();
        SaveCentral.Initialize();
    }

    static T P<T>(string _key) where T : Pref
    {
        // The cast throws InvalidCastException when the stored pref is not a T.
        return (T)SaveCentral.GetPref(_key);
    }

    // Writes the values into the cloud copy of user "u1", merges that copy and uploads the result.
    static void MergeServer(Dictionary<string, object> _values)
    {
        DatabaseReference root = FirebaseDatabase.DefaultInstance.RootReference;
        Dictionary<string, object> u = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> kv in _values)
        {
            // Keys with slashes such as "survival/rounds" become nested children under the game
            // node of u1.
            u["/users/u1/" + Octahedron.game + "/" + kv.Key] = kv.Value;
        }
        root.UpdateChildrenAsync(u).Wait();
        Octahedron.reference = root;
        // Setting the id to u1 makes the merge refer to the same user whose copy was just written.
        Octahedron.id = new PrefString("octahedron_firebase_id", Pref.MergeType.Local, "u1", true);
        DataSnapshot s = FirebaseDatabase.DefaultInstance.GetReference("users").Child("u1").Child(Octahedron.game).GetValueAsync().Result;
        EngineDriver.Run(delegate { SaveCentral.Merge(s); });
    }

    [Fact]
    public void OnlyCountedChangesOfSyncedPrefsNeedAnUpload()
    {
        Fresh();
        P<PrefInt>("level").SetValue(3, false);
        P<PrefBool>("sound").SetValue(false);
        Assert.False(SaveCentral.NeedsUpdate());
        // SetValue(3, false) and the sound change do not call for an upload, but a plain
        // SetValue(4) on level does.
        P<PrefInt>("level").SetValue(4);
        Assert.True(SaveCentral.NeedsUpdate());
        // Only a sync moves the sync version, so local play never makes it equal another device's.
        Assert.Equal(0, SaveCentral.saveCount.content);
    }

    [Fact]
    public void MergeKeepsTheHigherLevelAndEitherSidesPurchase()
    {
        Fresh();
        P<PrefInt>("level").SetValue(2);
        P<PrefBool>("premium").SetValue(true);
        MergeServer(new Dictionary<string, object> { { "level", 7 }, { "premium", false }, { "premium1", true }, { "saveCountServer", 12 } });
        // The server's level 7 beats the local 2.
        Assert.Equal(7, P<PrefInt>("level").content);
        // A purchase that is true on either side stays true, so the local premium survives the
        // server's false.
        Assert.True(P<PrefBool>("premium").content && P<PrefBool>("premium1").content);
        // The server count of 12 becomes 13 after the merge.
        Assert.Equal(13, SaveCentral.saveCount.content);
        MergeServer(new Dictionary<string, object> { { "level", 3 } });
        // A later server value of 3 does not lower the level.
        Assert.Equal(7, P<PrefInt>("level").content);
    }

    [Fact]
    public void MergeKeepsTheBetterRecord()
    {
        Fresh();
        foreach (string k in new[] { "survival", "z_survival" })
        {
            P<PrefRecord>(k).m_rounds = 5;
            P<PrefRecord>(k).m_time = 30f;
        }
        string c = Level.levels[1].id;
        MergeServer(new Dictionary<string, object> { { "survival/rounds", 8 }, { "survival/time", 50.5 }, { "survival/errors", 2 }, { "z_survival/rounds", 4 }, { "z_survival/time", 10.0 }, { "z_survival/errors", 0 }, { c + "/rounds", 1000 }, { c + "/time", 1.0 }, { c + "/errors", 0 } });
        Record s = new Record("survival");
        // The server's survival record of 8 rounds replaces all three local fields, including the
        // 2 errors.
        Assert.Equal(new object[] { 8, 50.5f, 2 }, new object[] { s.rounds, s.time, s.errors });
        // The server's 4 rounds are worse than the local 5, so the local z_survival record stays.
        Assert.Equal(5, new Record("z_survival").rounds);
        // For the first campaign level, the server's 1000 rounds are taken.
        Assert.Equal(1000, P<PrefRecord>(c).m_rounds);
    }

    [Fact]
    public void MergeAddsUpTriesAndGamesOfTwoDevicesOnce()
    {
        Fresh();
        Record r = new Record("battle");
        r.tries = 2;
        r.pref.StackGame(0);
        r.pref.Save();
        Dictionary<string, object> other = new Dictionary<string, object> { { "battle/devices/dev-b/tries", 3 }, { "battle/devices/dev-b/played", 5 }, { "battle/devices/dev-b/sum", 0 }, { "battle/devices/dev-b/count", 5 } };
        MergeServer(other);
        // Merging the same dev-b copy twice still adds it only once.
        MergeServer(other);
        // Tries are 2 + 3 = 5, and games and stack count are 1 + 5 = 6.
        Assert.Equal(new object[] { 5, 6, 6 }, new object[] { r.tries, r.timesPlayed, r.pref.m_stackCount });
        r.tries++;
        MergeServer(other);
        // A local try made after the merge is kept: 3 local tries + 3 from dev-b = 6.
        Assert.Equal(6, r.tries);
    }

    [Fact]
    public void RemoteValueOverridesTheDefaultThroughARegisteredCallback()
    {
        string f = Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(f, "interstitial=30\nactivec=true\n");
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", f);
        ServerConfigs.Initialize();
        int seen = 0;
        ServerConfigs.RegisterCallback(delegate { seen = ServerConfigs.GetInt("interstitial", 120); });
        // Before TryConnect, the default of 120 is returned.
        Assert.Equal(120, ServerConfigs.GetInt("interstitial", 120));
        ServerConfigs.TryConnect();
        // The variable is cleared once connected, yet the loaded values still answer below.
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
        Assert.Equal(30, seen);
        Assert.True(ServerConfigs.GetBool("activec"));
        // A key missing from the file gives back the default "x".
        Assert.Equal("x", ServerConfigs.GetString("moreWeb", "x"));
        bool late = false;
        ServerConfigs.RegisterCallback(delegate { late = true; });
        // A callback registered after the values arrived runs at once.
        Assert.True(late);
    }
}
