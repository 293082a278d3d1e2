using System;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;

// Average and percent of a level, the day counter and the daily reminder.
public class ServicesTests : IDisposable
{
    public ServicesTests()
    {
        TestSettings.FreshFiles("services");
        LevelSystem.Initialize();
        SaveCentral.Initialize();
        Options.Initialize();
        AverageSystem.Initialize();
        Localization.Initialize();
    }

    public void Dispose()
    {
        // Later tests read English.
        Options.language = null;
        Localization.Initialize();
        EngineDriver.Reset();
    }

    [Fact]
    public void NoGamePlayedGivesNoAverageAndNoPercent()
    {
        Assert.Equal(6000f, AverageSystem.instance.GetAverage(Level.levels[3].id));
        Assert.Equal(0f, AverageSystem.instance.GetPercent(3, 12f));
    }

    [Fact]
    public void PercentIsHowMuchQuickerThanTheStackedAverage()
    {
        PrefRecord pref = (PrefRecord)SaveCentral.GetPref(Level.levels[3].id);
        pref.StackGame(10f);
        pref.StackGame(30f);

        Assert.Equal(20f, AverageSystem.instance.GetAverage(Level.levels[3].id));
        // Slower than or as quick as the average.
        Assert.Equal(0f, AverageSystem.instance.GetPercent(3, 25f));
        Assert.Equal(0f, AverageSystem.instance.GetPercent(3, 20f));
        // Quicker: 15 s against 20 s is 25 % quicker.
        Assert.Equal(25f, AverageSystem.instance.GetPercent(3, 15f), 3);
        // Another level's games are not mixed in.
        Assert.Equal(6000f, AverageSystem.instance.GetAverage(Level.levels[4].id));
    }

    [Fact]
    public void ReminderIsScheduledOnlyWhileNotificationsAreOn()
    {
        Options.notifs.SetValue(true);
        NotifHH.CheckNotif();
        NotifHH.CheckNotif();
        AndroidNotification n = Assert.Single(AndroidNotificationCenter.scheduled);
        Assert.Equal("Your puzzles miss you", n.Title);
        Assert.InRange(n.FireTime, DateTime.Now.AddHours(23), DateTime.Now.AddHours(25));

        // In the chosen language.
        Options.language.SetValue(1);
        Localization.Initialize();
        NotifHH.CheckNotif();
        Assert.Equal("Tus puzles te echan de menos", Assert.Single(AndroidNotificationCenter.scheduled).Title);

        Options.notifs.SetValue(false);
        NotifHH.CheckNotif();
        Assert.Empty(AndroidNotificationCenter.scheduled);
    }
}
