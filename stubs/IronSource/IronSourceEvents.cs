// Stands in for the ad network's IronSourceEvents: the events the stand-in agent raises.
using System;

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdClosedEvent;

    /// <summary>
    /// The stub raises these events through its own internal methods, where in the plugin the
    /// native SDK fires them.
    /// </summary>
    internal static void RewardedVideoAdRewarded(IronSourcePlacement _placement)
    {
        if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(_placement);
    }

    internal static void InterstitialAdReady()
    {
        if (onInterstitialAdReadyEvent != null) onInterstitialAdReadyEvent();
    }

    internal static void InterstitialAdLoadFailed(IronSourceError _error)
    {
        if (onInterstitialAdLoadFailedEvent != null) onInterstitialAdLoadFailedEvent(_error);
    }

    internal static void InterstitialAdClosed()
    {
        if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent();
    }
}
