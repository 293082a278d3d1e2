using System.Reflection;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    // The scene on its own prefs and cloud files, past the first start's automatic tutorial.
    static void Start()
    {
        TestSettings.FreshFiles("screens");
        PlayerScene.Build();
        Wait(2f);
    }

    static void Wait(float _seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(_seconds / Program.step); i++)
        {
            EngineDriver.Frame(Program.step);
        }
    }

    [Fact]
    public void ForcedPremiumOfferComesOnceADayAfterTwoAds()
    {
        Start();
        EngineDriver.Run(delegate
        {
            PopupResult.ShowPrem();
            // The day PopupResult counts for; one day back starts a new day.
            PrefLong day = (PrefLong)typeof(PopupResult).GetField("premDay", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            day.SetValue(day.content - 1, false);
            PopupResult.ShowAd();
            Assert.False(PopupResult.ShowPrem());
            PopupResult.ShowAd();
            Assert.True(PopupResult.ShowPrem());

            PlayerScene.ui.premium.Show(null, ifcPremium.PremiumOrigin.GameOverCampaignForced, true);
            PopupResult.ShowAd();
            Assert.False(PopupResult.ShowPrem());

            day.SetValue(day.content - 1, false);
            PopupResult.ShowAd();
            PopupResult.ShowAd();
            Assert.True(PopupResult.ShowPrem());
        });
    }

    [Fact]
    public void RatingIsRememberedAndTheForcedPromptStaysAway()
    {
        Start();
        ifcRate rate = PlayerScene.ui.ifcRate;
        bool closed = false;
        EngineDriver.Run(delegate
        {
            Options.rateDone.SetValue(false);
            rate.Show(delegate { closed = true; }, ifcRate.RateType.Opciones);
        });
        Wait(1.5f);
        Assert.False(Options.rateDone.content);
        EngineDriver.Run(rate.Rate);
        Assert.True(Options.rateDone.content);
        Assert.True(closed);
        Wait(1f);
        Assert.False(rate.gameObject.activeSelf);

        EngineDriver.Run(delegate { rate.Show(null, ifcRate.RateType.Forzado); });
        Wait(0.5f);
        Assert.False(rate.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CampaignLevelEndsOnTheResultScreen(bool _win)
    {
        Start();
        Game2 g = PlayerScene.game;
        EngineDriver.Run(delegate
        {
            Interface.instance.lastLevelClicked = 0;
            g.SetupLevel(Level.levels[0]);
            Interface.instance.UpdateVisible();
        });
        Wait(0.5f);
        EngineDriver.Run(delegate
        {
            if (_win)
            {
                g.roundsDone = g.currentLevel.GetMaxRounds() - 1;
                g.Finished(true);
            }
            else
            {
                g.Finished(false, true);
            }
        });
        Assert.True(_win ? ExitWinAnim.running : ExitLoseAnim.running);
        Assert.False(PlayerScene.ui.popupResult.gameObject.activeSelf);

        Wait(2f);
        PopupResult result = PlayerScene.ui.popupResult;
        Assert.True(result.gameObject.activeSelf);
        Assert.Equal(_win, result.winGO.activeSelf);
        Assert.Equal(!_win, result.loseGO.activeSelf);
        Assert.False(PlayerScene.ui.survival1.active);
    }

    [Fact]
    public void SurvivalPlayedFromItsScreenEndsThereWithTheScore()
    {
        Start();
        ifcSurvival1 s = PlayerScene.ui.survival1;
        Game2 g = PlayerScene.game;
        EngineDriver.Run(s.Show);
        Wait(1f);
        EngineDriver.Run(s.Play);
        Wait(1.5f);
        Assert.True(g.inGame);
        Assert.Equal("survival", g.currentLevel.id);
        Assert.False(s.active);

        EngineDriver.Run(delegate
        {
            g.roundsDone = 7;
            g.Finished(false);
        });
        Wait(2f);
        Assert.True(s.active);
        Assert.True(s.score.gameObject.activeSelf);
        Assert.Contains("7", s.score.text.text);
        Assert.False(PlayerScene.ui.popupResult.gameObject.activeSelf);
    }
}
