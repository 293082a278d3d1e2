using Xunit;

// Average and percent of a level.
public class ServicesTests
{
    public ServicesTests()
    {
        TestSettings.FreshFiles("services");
        LevelSystem.Initialize();
        SaveCentral.Initialize();
        AverageSystem.Initialize();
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
}
