// Stands in for the IronSource SDK's IronSource agent. No ad is ever loaded: nothing is ready and showing an ad fails.
// Only a test may make a rewarded video available (RewardedVideoAvailable); it is then shown and closed without a reward.
public class IronSource
{
    private const int NoAdsToShowErrorCode = 509;

    // Test hook: a rewarded video counts as loaded.
    public static bool RewardedVideoAvailable;

    public static IronSource Agent { get; } = new IronSource();

    public void init(string appKey)
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return RewardedVideoAvailable;
    }

    public void showRewardedVideo()
    {
        if (RewardedVideoAvailable)
        {
            IronSourceEvents.RewardedVideoShownWithoutReward();
        }
        else
        {
            IronSourceEvents.RewardedVideoShowFailed(NoAdsToShow());
        }
    }

    public bool isInterstitialReady()
    {
        return false;
    }

    /// <summary>
    /// Raises neither onInterstitialAdReadyEvent nor onInterstitialAdLoadFailedEvent, one of which
    /// the SDK sends after a load.
    /// </summary>
    public void loadInterstitial()
    {
    }

    public void showInterstitial()
    {
        IronSourceEvents.InterstitialShowFailed(NoAdsToShow());
    }

    public bool isOfferwallAvailable()
    {
        return false;
    }

    public void showOfferwall()
    {
        IronSourceEvents.OfferwallShowFailed(NoAdsToShow());
    }

    private static IronSourceError NoAdsToShow()
    {
        return new IronSourceError(NoAdsToShowErrorCode);
    }
}
