/*
 * Checks the rewarded-ad wrapper from the plug-ins container: whether a video is available or not,
 * a rewarded video that does not finish gives a Failed result, and the show-ad callback still
 * reports the ad opening and then closing.
 */
using System.Collections.Generic;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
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

            Assert.Equal(new[] { EShowResult.Failed }, results);
            // The show-ad callback reports true on opening and false on closing, even though the
            // show failed.
            Assert.Equal(new[] { true, false }, adOpen);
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

            // Availability stays false because PluginsRig resets it, so the wrapper reports no
            // rewarded video ready.
            Assert.False(ads.IsReadyRewarded);
            Assert.Equal(new[] { EShowResult.Failed }, results);
            Assert.Equal(new[] { true, false }, adOpen);
            ads.Dispose();
        }
    }
}
