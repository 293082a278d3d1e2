using UnityEngine;

public class Publi_IronSource : MonoBehaviour
{
    public static Publi_IronSource instance;

    float cooldown = 0;

    public bool ready { get { return IronSource.Agent.isRewardedVideoAvailable(); } }

    public bool interstitialready { get { return IronSource.Agent.isInterstitialReady(); } }

    bool loading, inited;

    // La clau de la aplicació que ho identifica
    string appKey = "YOUR_IRONSOURCE_APP_KEY";

    public void Awake()
    {
        instance = this;
    }

    public void Initialize()
    {
        // Es de este asset o lib o lo que sea
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        IronSource.Agent.init(appKey);

        LoadInterstitial();
    }

    public void LoadInterstitial()
    {
		Debug.Log("Loading Interstitial ad");

        // loading stops parallel loads; the ready and failed events clear it again.
        if (!Purchases.hasPremium && !loading && Application.internetReachability != NetworkReachability.NotReachable)
        {
            IronSource.Agent.loadInterstitial();
            loading = true;
        }
    }

    void InterstitialAdClosedEvent()
    {
        // The next interstitial is loaded as soon as one closes, so one is usually ready.
        LoadInterstitial();
    }

    void InterstitialReadyEvent()
    {
        loading = false;
    }

    void InterstitialLoadFailedEvent(IronSourceError _error)
    {
        loading = false;
    }

    public void ShowInterstitial()
    {
		Debug.Log("Showing Interstitial ad");

        IronSource.Agent.showInterstitial();
    }

    public void ShowRewardedAd()
    {
        if (ready)
        {
            IronSource.Agent.showRewardedVideo();
        }
	}

	// Avisem a la llibreria quan l'aplicació es pausa o es reprèn
	void OnApplicationPause(bool isPaused)
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}

    // EVENTOS --------
    
    // En el momento de terminar la publi, se activa el unlock
    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        Publi.RewardedVideoFinished();
    }
}
