using System.Collections.Generic;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using PluginWrappers.Advertisings.UnityAdsSDK;
using Unity.API.Interfaces;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests.Plugins
{
    public class AdsTests
    {
        [Fact]
        public void RewardedVideoThatDoesNotFinishGivesNoReward()
        {
            var rig = new PluginsRig();
            var ads = rig.Container.Resolve<IAds>();
            var adOpen = new List<bool>();
            ads.SetOnShowAd(adOpen.Add);
            var results = new List<EShowResult>();
            IronSource.RewardedVideoAvailable = true;

            Assert.True(ads.IsReadyRewarded);
            ads.ShowRewarded(results.Add);

            Assert.Empty(results);
            Assert.Equal(new[] { true }, adOpen);
            ads.Dispose();
        }

        [Fact]
        public void NoRewardedVideoIsReadyAndShowingOneFails()
        {
            var rig = new PluginsRig();
            var ads = rig.Container.Resolve<IAds>();
            var adOpen = new List<bool>();
            ads.SetOnShowAd(adOpen.Add);
            var results = new List<EShowResult>();

            ads.ShowRewarded(results.Add);

            Assert.False(ads.IsReadyRewarded);
            Assert.Equal(new[] { EShowResult.Failed }, results);
            Assert.Equal(new[] { true, false }, adOpen);
            ads.Dispose();
        }

        [Fact]
        public void PlacementIsChosenByAdType()
        {
            var rig = new PluginsRig();
            var ads = new UnityAdsController("game");
            ads.Initialize(new GameObject("Ads"), rig.Container.Resolve<IUnityAPI>(), EAdsType.Interstitial | EAdsType.Rewarded);
            var interstitialResults = new List<EShowResult>();
            var rewardedResults = new List<EShowResult>();
            Advertisement.ReadyPlacements.Add("rewardedVideo");

            Assert.True(ads.IsReadyRewarded);
            Assert.False(ads.IsReadyInterstitial);
            ads.ShowInterstitial(interstitialResults.Add);
            ads.ShowRewarded(rewardedResults.Add);

            Assert.Equal(new[] { EShowResult.Failed }, interstitialResults);
            Assert.Equal(new[] { EShowResult.Skipped }, rewardedResults);
        }

        [Fact]
        public void OnlyTheAdTypesAskedForAreSetUp()
        {
            var rig = new PluginsRig();
            var ads = new UnityAdsController("game");
            ads.Initialize(new GameObject("Ads"), rig.Container.Resolve<IUnityAPI>(), EAdsType.Rewarded);
            var interstitialResults = new List<EShowResult>();
            Advertisement.ReadyPlacements.Add("video");
            Advertisement.ReadyPlacements.Add("rewardedVideo");

            ads.ShowInterstitial(interstitialResults.Add);

            Assert.False(ads.IsReadyInterstitial);
            Assert.True(ads.IsReadyRewarded);
            Assert.Empty(interstitialResults);
        }
    }
}
