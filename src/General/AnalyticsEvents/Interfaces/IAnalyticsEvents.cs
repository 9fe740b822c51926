using GameCore.Game.Enums;
using General.AnalyticsEvents.Enums;
using PluginWrappers.Advertisings.Emuns;

namespace General.AnalyticsEvents.Interfaces
{
    /// <summary>
    /// Durations, FPS and ping are passed as ints, so the caller must round fractional
    /// measurements. The transaction price is a decimal, which keeps monetary amounts exact.
    /// </summary>
    public interface IAnalyticsEvents
    {
        void Initialize();
        void SetBattleData(string battleId, string skinSpawns, int gamesCount, EBattleFinishMap map);
        void SendEventSoftCurrency(ESoftCurrencyCategory category, string itemId, ESoftCurrencyScreen screen, int amount);
        void SendEventBattleFinish(int duration, EBattleFinishReason finishReason, int kills, EBattleFinishPlayerResult playerResult,
            int softReward, int rank, int averageFps, int minFps, int averagePing, int maxPing, EGameMode gameMode);
        void SendEventNickChange(string oldValue, string newValue);
        void SendEventVideoAdsWatch(EVideoAdsWatchPlacement placement, EShowResult result);
        void SendEventBankOpen(EBankOpenSource source);
        void SendEventTransaction(string inAppId, string currency, decimal price);
    }
}
