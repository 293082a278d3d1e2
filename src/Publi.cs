/// <summary>
/// Facade over the ad provider: rewarded video for hints and timed interstitials.
/// </summary>
public static class Publi
{
    // COMMON ENTER

    public static bool
        rewarded = true,
        onVideo = false;

    public static float interstitialTime = 120;
    public const float interstitialTimeOrig = 120;

    // Si estem ready per mostrar anuncis
    public static bool ready { get { return Publi_IronSource.instance.ready; } }
    public static bool readyInterstitial { get { return Publi_IronSource.instance.interstitialready; } }

    // PUBLIALIDAD

    // Lanzar los anuncios recompensables
    public static void ShowRewardedAd()
    {
        // Cleared even when no ad is shown, so a reward event only counts after a request.
        rewarded = false;

        if (ready)
        {
            Publi_IronSource.instance.ShowRewardedAd();

            // Es per lo del volum de la musica
            onVideo = true;
            if (Options.music.content)
                MelvovexAudio.musicVolume = 0f;
        }
    }

    static float lastInterstitial = 0;

    // El devuelve para si ha petao y eso
    public static bool ShowInterstitial()
    {
        // Interstitials show only for non-premium players, at least interstitialTime seconds
        // apart, and only when one is loaded.
        if (!Purchases.hasPremium && UnityEngine.Time.time - lastInterstitial > interstitialTime && readyInterstitial)
        {
            // PRIMER
            PopupResult.ShowAd();

            lastInterstitial = UnityEngine.Time.time;
            Publi_IronSource.instance.ShowInterstitial();
            return true;
        }
        return false;
    }

    // Recarregem l'interstitial público per si ha fallat
    public static void ReloadInterstitial()
    {
        Publi_IronSource.instance.LoadInterstitial();
    }

    // Acciones a realizar cuando se termina un anuncio premiado
    public static void RewardedVideoFinished()
    {
        // The rewarded flag keeps a repeated reward event from giving hints twice for one ad.
        if (!rewarded)
        {
            onVideo = false;
            rewarded = true;

            Record r = Profile.currentProfile.records[Game2.instance.currentLevel.index];
            Options.hints.SetValue(true);
            Analytics.GotHints(r.id, r.tries);

            // The reward notice shows over the paused level.
            if (Game2.instance.inGame)
                Interface.instance.popupPremReward.Show(false);
        }
    }

    public static void Initialize()
    {
        Publi_IronSource.instance.Initialize();

        lastInterstitial = 0;

        CheckOnline();

        ServerConfigs.RegisterCallback(CheckOnline);

        // Set after CheckOnline so the first interstitial can show at once with the
        // server-provided interval.
        lastInterstitial = -interstitialTime;
    }

    static void CheckOnline()
    {
        // The server value replaces the interval each time the configs arrive; 120 seconds is the
        // fallback.
        interstitialTime = ServerConfigs.GetInt("interstitial", UnityEngine.Mathf.RoundToInt(interstitialTimeOrig));
    }
}
