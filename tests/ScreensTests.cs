/*
 * Drives a freshly built player scene through EngineDriver to check how the premium offer and the
 * rating prompt behave. Each test first calls Start, then runs its steps inside EngineDriver.Run
 * and advances time with Wait.
 */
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

    /// <summary>
    /// Runs whole frames of Program.step, rounding the count, so the time simulated is the nearest
    /// multiple of the step.
    /// </summary>
    static void Wait(float _seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(_seconds / Program.step); i++)
        {
            EngineDriver.Frame(Program.step);
        }
    }

    [Fact]
    public void OnlyTheForcedPremiumOfferTakesTheDaysOffer()
    {
        Start();
        EngineDriver.Run(delegate
        {
            PopupResult.ShowAd();
            PopupResult.ShowAd();
            // The map's and the pause panel's offer.
            Interface.instance.Purchase();
            // The premium offer is still pending after the map and pause panel's purchase offer,
            // and is used up once the forced game-over premium screen shows.
            Assert.True(PopupResult.ShowPrem());
            PlayerScene.ui.premium.Show(null, ifcPremium.PremiumOrigin.GameOverCampaignForced, true);
            Assert.False(PopupResult.ShowPrem());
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
            // Clears any earlier rating so the prompt starts unrated.
            Options.rateDone.SetValue(false);
            rate.Show(delegate { closed = true; }, ifcRate.RateType.Opciones);
        });
        Wait(1.5f);
        // Showing the prompt alone must not mark it rated.
        Assert.False(Options.rateDone.content);
        EngineDriver.Run(rate.Rate);
        Assert.True(Options.rateDone.content);
        Assert.True(closed);
        Wait(1f);
        Assert.False(rate.gameObject.activeSelf);

        // Once rated, a forced prompt must not stay open.
        EngineDriver.Run(delegate { rate.Show(null, ifcRate.RateType.Forzado); });
        Wait(0.5f);
        Assert.False(rate.gameObject.activeSelf);
    }
}
