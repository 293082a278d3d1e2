using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The settings the in-process tests run with.
public static class TestSettings
{
    /// <summary>Points the PlayerPrefs and cloud settings at new temp files (named after _name), then resets the engine.</summary>
    public static void FreshFiles(string _name)
    {
        string f = Path.Combine(Path.GetTempPath(), _name + "-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", f + ".prefs");
        Environment.SetEnvironmentVariable("CLOUD_DB_FILE", f + ".json");
        EngineDriver.Reset();
    }
}
