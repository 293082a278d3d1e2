// Stands in for the ad network's IronSource class and its Agent. After init a rewarded video is
// always available. loadInterstitial answers in the next engine frame (as the network answers
// later): ready, or failed while the device is offline. Showing an ad prints it and raises its
// events in the next engine frame, once the ad has played.
using System;
using UnityEngine;

public class IronSource
{
    static IronSource agent = new IronSource();

    bool inited;
    bool interstitialReady;

    public static IronSource Agent { get { return agent; } }

    public void init(string _appKey)
    {
        inited = true;
        interstitialReady = false;
        Console.WriteLine("[ads] init");
    }

    public void loadInterstitial()
    {
        EngineDriver.After(0f, delegate
        {
            if (inited && Application.internetReachability != NetworkReachability.NotReachable)
            {
                interstitialReady = true;
                IronSourceEvents.InterstitialAdReady();
            }
            else
            {
                interstitialReady = false;
                IronSourceEvents.InterstitialAdLoadFailed(new IronSourceError(520, "No internet connection"));
            }
        });
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            return;
        }
        interstitialReady = false;
        Console.WriteLine("[ads] interstitial shown");
        EngineDriver.After(0f, IronSourceEvents.InterstitialAdClosed);
    }

    public bool isRewardedVideoAvailable()
    {
        return inited;
    }

    public void showRewardedVideo()
    {
        if (!inited)
        {
            return;
        }
        Console.WriteLine("[ads] rewarded video shown");
        EngineDriver.After(0f, delegate
        {
            IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement("DefaultRewardedVideo", "hints", 1));
        });
    }

    public void onApplicationPause(bool _isPaused)
    {
    }
}
