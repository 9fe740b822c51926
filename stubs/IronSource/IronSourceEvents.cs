// Stands in for the IronSource SDK's IronSourceEvents: the component whose static events report the ads' lifecycle.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    /// <summary>
    /// Never raised in this stub, even when a test sets RewardedVideoAvailable; the SDK raises it
    /// when a rewarded video's availability changes.
    /// </summary>
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onOfferwallClosedEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action<IronSourceError> onOfferwallShowFailedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action<IronSourceError> onGetOfferwallCreditsFailedEvent;
    public static event Action<bool> onOfferwallAvailableEvent;

    internal static void RewardedVideoShownWithoutReward()
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        // No ended or rewarded event follows here, unlike the SDK, where a video watched through
        // raises both.
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void RewardedVideoShowFailed(IronSourceError error)
    {
        onRewardedVideoAdShowFailedEvent?.Invoke(error);
    }

    internal static void InterstitialShowFailed(IronSourceError error)
    {
        onInterstitialAdShowFailedEvent?.Invoke(error);
    }

    internal static void OfferwallShowFailed(IronSourceError error)
    {
        onOfferwallShowFailedEvent?.Invoke(error);
    }
}
