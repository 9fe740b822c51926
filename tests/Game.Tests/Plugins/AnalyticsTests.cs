using System.Linq;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Implementations;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Analitica.Interface;
using Xunit;

namespace Game.Tests.Plugins
{
    public class AnalyticsTests
    {
        [Fact]
        public void GameEventsReachTheAnalyticsWithTheirParameters()
        {
            var rig = new PluginsRig();
            var analyticsEvents = new AnalyticsEvents(rig.Container.Resolve<IAnalitycs>());
            // Initialize is called before any event is sent.
            analyticsEvents.Initialize();

            analyticsEvents.SendEventVideoAdsWatch(EVideoAdsWatchPlacement.BattleResult, EShowResult.Skipped);
            analyticsEvents.SendEventSoftCurrency(ESoftCurrencyCategory.BuySoft, "pack", ESoftCurrencyScreen.Shop, 1000);

            var reported = YandexAppMetricaAndroid.ReportedEvents;
            Assert.Equal(new[] { "video_ads_watch", "soft_currency" }, reported.Select(e => e.Key));
            Assert.Equal("battle_result", reported[0].Value["placement"]);
            Assert.Equal("skipped", reported[0].Value["result"]);
            Assert.Equal("buy_soft", reported[1].Value["category"]);
            Assert.Equal("shop", reported[1].Value["screen"]);
            Assert.Equal(1000, reported[1].Value["value"]);
        }
    }
}
