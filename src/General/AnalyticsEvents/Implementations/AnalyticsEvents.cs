/*
 * Turns game enums into fixed string labels and sends named analytics events with parameter
 * dictionaries. Initialize fills the lookup tables and must run exactly once before any send:
 * before it every lookup throws KeyNotFoundException, and a second call throws ArgumentException
 * on a duplicate Add. SetBattleData stores battle context that SendEventBattleFinish reads later.
 * Each send builds a new dictionary and passes it to Log with the event name.
 */
using System.Collections.Generic;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using GameCore.Game.Enums;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Analitica.Interface;

namespace General.AnalyticsEvents.Implementations
{
    public class AnalyticsEvents : IAnalyticsEvents
    {
        private readonly IAnalitycs _analytics;

        /// <summary>
        /// Each table maps an enum value to the string that is sent; a value not added in
        /// Initialize throws KeyNotFoundException at send time.
        /// </summary>
        private readonly IDictionary<ESoftCurrencyCategory, string> _softCurrencyCategory;

        private readonly IDictionary<ESoftCurrencyScreen, string> _softCurrencyScreen;

        private readonly IDictionary<EBankOpenSource, string> _bankOpenSource;

        private readonly IDictionary<EVideoAdsWatchPlacement, string> _videoAdsWatchPlacement;

        private readonly IDictionary<EShowResult, string> _videoAdsWatchResult;

        private readonly IDictionary<EBattleFinishReason, string> _battleFinishReason;

        private readonly IDictionary<EBattleFinishMap, string> _battleFinishMap;
        
        private readonly IDictionary<EBattleFinishPlayerResult, string> _battleFinishPlayerResult;

        /// <summary>
        /// Until SetBattleData runs, the strings are null and the count is zero.
        /// </summary>
        private string _battleId;

        private string _skinSpawns;

        private int _gamesCount;

        /// <summary>
        /// Before SetBattleData this holds the enum's zero value, and the battle-finish lookup
        /// succeeds only if that value was added in Initialize.
        /// </summary>
        private EBattleFinishMap _map;


        public AnalyticsEvents(IAnalitycs analytics)
        {
            _analytics = analytics;

            _softCurrencyCategory = new Dictionary<ESoftCurrencyCategory, string>();
            _softCurrencyScreen = new Dictionary<ESoftCurrencyScreen, string>();
            _bankOpenSource = new Dictionary<EBankOpenSource, string>();
            _videoAdsWatchPlacement = new Dictionary<EVideoAdsWatchPlacement, string>();
            _videoAdsWatchResult = new Dictionary<EShowResult, string>();
            _battleFinishReason = new Dictionary<EBattleFinishReason, string>();
            _battleFinishMap = new Dictionary<EBattleFinishMap, string>();
            _battleFinishPlayerResult = new Dictionary<EBattleFinishPlayerResult, string>();
        }


        // Public API

        public void Initialize()
        {
            _softCurrencyCategory.Add(ESoftCurrencyCategory.BuyItem, "buy_item");
            _softCurrencyCategory.Add(ESoftCurrencyCategory.BuySoft, "buy_soft");
            _softCurrencyCategory.Add(ESoftCurrencyCategory.Reward, "reward");

            _softCurrencyScreen.Add(ESoftCurrencyScreen.BattleResults, "battle_results");
            _softCurrencyScreen.Add(ESoftCurrencyScreen.Shop, "shop");

            _bankOpenSource.Add(EBankOpenSource.MainScreen, "main_screen");

            _videoAdsWatchPlacement.Add(EVideoAdsWatchPlacement.BattleResult, "battle_result");
            _videoAdsWatchPlacement.Add(EVideoAdsWatchPlacement.MainScreen, "main_screen");

            _videoAdsWatchResult.Add(EShowResult.Failed, "failed");
            _videoAdsWatchResult.Add(EShowResult.Skipped, "skipped");
            _videoAdsWatchResult.Add(EShowResult.Finished, "finished");

            _battleFinishReason.Add(EBattleFinishReason.CloseGame, "close_game");
            _battleFinishReason.Add(EBattleFinishReason.Disconnect, "disconnect");
            _battleFinishReason.Add(EBattleFinishReason.Leave, "leave");
            _battleFinishReason.Add(EBattleFinishReason.Normal, "normal");

            // Only one map has a label, so finishing a battle on any other map throws.
            _battleFinishMap.Add(EBattleFinishMap.GameOne, "game_1");
            
            _battleFinishPlayerResult.Add(EBattleFinishPlayerResult.Lose, "lose");
            _battleFinishPlayerResult.Add(EBattleFinishPlayerResult.Win, "win");
            // NoResult is sent as an empty string, so the player_result key is always present.
            _battleFinishPlayerResult.Add(EBattleFinishPlayerResult.NoResult, string.Empty);
        }

        /// <summary>
        /// Overwrites all four values; each battle finish sends whatever was set last, so the same
        /// battle id repeats until it is set again.
        /// </summary>
        public void SetBattleData(string battleId, string skinSpawns, int gamesCount, EBattleFinishMap map)
        {
            _battleId = battleId;
            _skinSpawns = skinSpawns;
            _gamesCount = gamesCount;
            _map = map;
        }

        public void SendEventSoftCurrency
            (
                ESoftCurrencyCategory category,
                string itemId,
                ESoftCurrencyScreen screen,
                int amount
            )
        {
            // The lookups run while the dictionary is built, so an unknown enum throws before Log
            // is called and nothing is sent.
            var parameters = new Dictionary<string, object>
            {
                ["category"] = _softCurrencyCategory[category],
                ["item_id"] = itemId,
                ["screen"] = _softCurrencyScreen[screen],
                ["value"] = amount
            };

            _analytics.Log("soft_currency", parameters);
        }

        public void SendEventBattleFinish
            (
                int duration,
                EBattleFinishReason finishReason,
                int kills,
                EBattleFinishPlayerResult playerResult,
                int softReward,
                int rank,
                int averageFps,
                int minFps,
                int averagePing,
                int maxPing,
                EGameMode gameMode
            )
        {
            // Combines the values stored by SetBattleData with the arguments; current_mode uses
            // the enum name instead of a table, so a new game mode needs no entry in Initialize.
            var parameters = new Dictionary<string, object>
            {
                ["battle_id"] = _battleId,
                ["skin_spawns"] = _skinSpawns,
                ["games_count"] = _gamesCount,
                ["duration"] = duration,
                ["finish_reason"] = _battleFinishReason[finishReason],
                ["kills"] = kills,
                ["map"] = _battleFinishMap[_map],
                ["player_result"] = _battleFinishPlayerResult[playerResult],
                ["soft_reward"] = softReward,
                ["rank"] = rank,
                ["avg_fps"] = averageFps,
                ["min_fps"] = minFps,
                ["avg_ping"] = averagePing,
                ["max_ping"] = maxPing,
                ["current_mode"] = gameMode.ToString()
            };

            _analytics.Log("battle_finish", parameters);
        }

        public void SendEventNickChange
            (
                string oldValue,
                string newValue
            )
        {
            // Both nicknames are sent as given, with no lookup or check.
            var parameters = new Dictionary<string, object>
            {
                ["old_value"] = oldValue,
                ["new_value"] = newValue
            };

            _analytics.Log("nick_change", parameters);
        }

        public void SendEventVideoAdsWatch
            (
                EVideoAdsWatchPlacement placement,
                EShowResult result
            )
        {
            var parameters = new Dictionary<string, object>
            {
                ["placement"] = _videoAdsWatchPlacement[placement],
                ["result"] = _videoAdsWatchResult[result]
            };

            _analytics.Log("video_ads_watch", parameters);
        }

        public void SendEventBankOpen
            (
                EBankOpenSource source
            )
        {
            var parameters = new Dictionary<string, object>
            {
                ["source"] = _bankOpenSource[source]
            };

            _analytics.Log("bank_open", parameters);
        }

        public void SendEventTransaction
            (
                string inAppId,
                string currency,
                decimal price
            )
        {
            // Currency and price are passed through unchanged, with the price kept as decimal.
            var parameters = new Dictionary<string, object>
            {
                ["inapp_id"] = inAppId,
                ["currency"] = currency,
                ["price"] = price
            };

            _analytics.Log("transaction", parameters);
        }
    }
}
