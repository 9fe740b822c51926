/*
 * Runs the end-of-battle results window. It works out rank, kills and the soft-currency reward,
 * updates the player's saved average rank and danger rating, feeds daily-task progress and
 * analytics, and sends every display value to the view through the binder. BinderInitialize and
 * Initialize must run before Show, and Show before ShowDanger. The base reward is credited as soon
 * as Show runs; watching a rewarded ad and taking the doubled reward credits only the extra
 * amount. Closing through OK or the close button sends the battle-finish analytics, moves the
 * window FSM on, calls the close callback and clears the reward.
 */
using System;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using General.SkinsDataProvider.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Currency.Interfaces;
using GameCore.Game.AliveCounterBehavior.Interfaces;
using GameCore.Game.BattlePerfomace.Interfaces;
using GameCore.Game.BattleResults.Enums;
using GameCore.Game.BattleResults.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.DangerCalculator.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.RankCalculator.Interfaces;
using GameCore.Game.RewardCalculator.Interfaces;
using GameCore.Shared;
using Shared.Interfaces;
using GameCore.Currency.Enums;
using MVC.Interfaces;
using Network.Interfaces;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace GameCore.Game.BattleResults.Controllers
{
    public class BattleResultsController:IBattleResultsController, ILogic<EBattleResultsLogicUnit>, IWindow
    {
        public bool IsOpen { get; private set; }
        
        /// <summary>
        /// The view shows reward × 2, but only reward × 2 − reward is added on top of the base
        /// amount already credited.
        /// </summary>
        private const int RewardBonusCoefficient = 2;
        private readonly IAliveCounterBehavior _aliveCounterBehavior;
        private readonly SharedData _sharedData;
        private readonly IAds _adsController;
        private readonly IGameRoundController _gameRoundController;
        private readonly ITranslator _translator;
        private readonly IBattlePerfomanceController _battlePerfomanceController;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly ICurrencyStorage _currencyStorage;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;
        private readonly ISkinsDataProvider _skinsDataProvider;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly ISharedRestartGameDataController _sharedRestartGameDataController;
        private readonly INetworkProperties _networkProperties;
        /// <summary>
        /// Base reward from the current Show; set back to 0 when the window closes.
        /// </summary>
        private int _reward;
        private int _currentRank;
        private int _kills;
        private string _mapKey;
        
        private IPlayer _player;
        private IRankCalculator _rankCalculator;
        private IRewardCalculator _rewardCalculator;
        /// <summary>
        /// Called from CloseWindow after the FSM moves to NothingWindow.
        /// </summary>
        private Action _onClose;

        private IBinder<EBattleResultsLogicUnit> _binder;
        
        public BattleResultsController(IAliveCounterBehavior aliveCounterBehavior, 
            IDailyTasksProgressStorage dailyTasksProgressStorage, IWindowFSM<EGameWindowType> windowFsm,
            ISharedRestartGameDataController sharedRestartGameDataController, IGameRoundController gameRoundController,
            IBattlePerfomanceController battlePerfomanceController, ITranslator translator, INetworkProperties networkProperties, ISkinsDataProvider skinsDataProvider, ICurrencyStorage currencyStorage, IAnalyticsEvents analyticsEvents, SharedData sharedData, IAds adsController)
        {
            _aliveCounterBehavior = aliveCounterBehavior;
            _sharedData = sharedData;
            _adsController = adsController;
            _gameRoundController = gameRoundController;
            _translator = translator;
            _battlePerfomanceController = battlePerfomanceController;
            _analyticsEvents = analyticsEvents;
            _currencyStorage = currencyStorage;
            _windowFsm = windowFsm;
            _skinsDataProvider = skinsDataProvider;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _sharedRestartGameDataController = sharedRestartGameDataController;
            _networkProperties = networkProperties;
        }

        /// <summary>
        /// Links view button presses to this controller. It must run before Show, which raises
        /// events on the binder.
        /// </summary>
        public void BinderInitialize(IBinder<EBattleResultsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EBattleResultsLogicUnit.RewardButtonPress, DoubleRewardButtonPress);
            _binder.AddListenerObject(EBattleResultsLogicUnit.TakeDoubleRewardButtonPress, TakeDoubleRewardButtonPress);
            _binder.AddListenerObject(EBattleResultsLogicUnit.OkButtonPress, OkButtonPress);
            _binder.AddListenerObject(EBattleResultsLogicUnit.CloseButtonPress, CloseButtonPress);
        }
        
        /// <summary>
        /// Supplies the player and the calculators that Show reads.
        /// </summary>
        public void Initialize(IPlayer player, IRankCalculator rankCalculator, IRewardCalculator rewardCalculator)
        {
            _player = player;
            _rankCalculator = rankCalculator;
            _rewardCalculator = rewardCalculator;
            IsOpen = false;
        }

        public void SetOnCloseCallback(Action onClose)
        {
            _onClose = onClose;
        }

        public void Show()
        {
            IsOpen = true;
            
            _currentRank = _rankCalculator.CalculateRank();
            _kills = _player.StatisticContainer.Kills;
            _reward = _rewardCalculator.CalculateReward();
            // Kept so OkButtonPress can pass it on in the restart data.
            _mapKey=(string)_networkProperties.GetProperty("mapKey");
            // The double-reward button is offered only when a rewarded ad is ready and the reward
            // is above zero.
            var isRewardButtonActive = _adsController.IsReadyRewarded && _reward>0;

                var currentAverageRank = _sharedData.AverageRank;
                // GamesCount + 1 counts the battle just finished. GamesCount itself is not changed
                // here, and the new average is saved right away.
                var newAverageRank = _rankCalculator.CalculateAverageRank(currentAverageRank, _currentRank, _sharedData.GamesCount + 1);
                _sharedData.AverageRank = newAverageRank;
                _sharedData.Save();
    
            SetBattleResultState(_currentRank);
            // Other game modes add no daily-task progress.
            if (_gameRoundController.GetCurrentGameMode() == EGameMode.Deathmatch)
            {
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.PlayDeatmatch, 1);
                // The rank is passed as the progress amount, so finishing 3rd adds 3.
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.HitTheTopInDeatmatch, _currentRank);
            }
            else if (_gameRoundController.GetCurrentGameMode() == EGameMode.Survival)
            {
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.PlayBattleRoyale, 1);
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.HitTheTopInBattleRoyale, _currentRank);
            }
           
        
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetPlayer, _player);
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetKillsText, _kills.ToString());
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardText, _reward.ToString());
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardButtonState, isRewardButtonActive);
            _binder.InvokeEvent(EBattleResultsLogicUnit.Show, null);
            
            // The base reward is credited here, after the view is updated, whether or not the
            // player later doubles it.
            _currencyStorage.AddCurrency(ECurrencyType.Soft,_reward);
            SendAnalyticsReward(_reward);
        }

        private void SetBattleResultState(int currentRank)
        {
            string battleResult,topText;
            if (currentRank == 1)
            {
                // Only first place gets the translated TOP prefix and yellow text. Rank 1 reads as
                // the TOP text followed by " #1", while rank 4 reads just "#4".
                topText = string.Format("{0} ", _translator.Get("TOP"));
                battleResult = _translator.Get("BATTLE_RESULT_WIN");
                _binder.InvokeEvent(EBattleResultsLogicUnit.SetRankTextColor, Color.yellow);
                _binder.InvokeEvent(EBattleResultsLogicUnit.SetHeaderTextColor, Color.yellow);
            }
            else
            {
                topText = string.Empty;
                battleResult = _translator.Get("BATTLE_RESULT_LOSE");
            }
            
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetHeaderText, battleResult);
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRankText, string.Format("{0}#{1}", topText, currentRank));
        }

        public void ShowDanger(IDangerCalculator dangerCalculator, int maxCharactersCountForGameMode)
        {
            if (!IsOpen)
            {
                // IsOpen is set by Show, so this enforces the required call order.
                throw new Exception("Error. Show method must be called before ShowDanger for BattleResultsController.");
            }
            
            var currentDanger = _sharedData.PlayerDangerAbsolute;
            // Uses the average rank that Show already saved and the same GamesCount + 1 for the
            // game just played.
            var newDanger = dangerCalculator.CalculateDanger(maxCharactersCountForGameMode, _sharedData.AverageRank, _sharedData.GamesCount + 1);
            _sharedData.PlayerDangerAbsolute = newDanger;
            _sharedData.Save();
            var dangerReward = newDanger - currentDanger;
            // Positive changes get a plus sign; negative ones already carry a minus, and zero
            // shows as "0". Going from 120 to 135 shows "+15".
            var rewardSymbol = dangerReward > 0 ? "+" : string.Empty;
            
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetDangerRewardText, $"{rewardSymbol}{dangerReward}");
            // The total shown is absolute danger plus fixed danger.
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetTotalDangerText,$"{_sharedData.PlayerDangerAbsolute+_sharedData.PlayerDangerFixed}");
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetDangerSectionState, true);
        }
        
        public void Close()
        {
            _binder.InvokeEvent(EBattleResultsLogicUnit.Hide, null);
            IsOpen = false;
        }

        private void DoubleRewardButtonPress(object someObject)
        {
            if (_adsController.IsReadyRewarded)
            {
                _adsController.ShowRewarded( result =>
                {
                    // The bonus window opens only for a finished ad. The analytics call below runs
                    // for every result.
                    if (result == EShowResult.Finished)
                    {
                        _binder.InvokeEvent(EBattleResultsLogicUnit.OpenRewardWindow, $"{_reward * RewardBonusCoefficient}");
                    }
                   _analyticsEvents.SendEventVideoAdsWatch(EVideoAdsWatchPlacement.BattleResult, result);
                });
            }
        }
        
        private void TakeDoubleRewardButtonPress(object someObject)
        {
            // This equals _reward, because the base was already added in Show. A reward of 50 adds
            // 50 more, and the text becomes 100.
            var finalReward = (_reward * RewardBonusCoefficient) - _reward;
            _currencyStorage.AddCurrency(ECurrencyType.Soft,finalReward);
            SendAnalyticsReward(finalReward);
            
            _binder.InvokeEvent(EBattleResultsLogicUnit.CloseRewardWindow, null);
            // Only Show turns the button back on, so the bonus can be taken once per Show.
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardButtonState, false);
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardText, (_reward + finalReward).ToString());
        }

        private void OkButtonPress(object someObject)
        {
            // Stores the current map and game mode as restart data before closing; the close
            // button skips this.
            _sharedRestartGameDataController.SetData(new GameCore.Shared.Data.SharedRestartGameData(_mapKey, _gameRoundController.GetCurrentGameMode()));
            CloseWindow();
        }
        
        private void CloseButtonPress(object someObject) => CloseWindow();

        /// <summary>
        /// Shared by the OK and close buttons. It does not clear IsOpen; only Close does that.
        /// </summary>
        private void CloseWindow()
        {
            _binder.InvokeEvent(EBattleResultsLogicUnit.CloseRewardWindow, null);
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetDangerSectionState, false);
            _windowFsm.Advance(EGameWindowType.NothingWindow);
            _onClose?.Invoke();
            // Analytics runs before _reward is reset, so this event reports the base reward; a
            // bonus that was taken is reported separately through SendAnalyticsReward.
            SendAnalyticsBattleFinish();
            _reward = 0;
        }
        
        private void SendAnalyticsBattleFinish()
        {
           // Rank 1 is the only result counted as a win.
           EBattleFinishPlayerResult battleResult = (_currentRank == 1) ? EBattleFinishPlayerResult.Win : EBattleFinishPlayerResult.Lose;
            
            // Reads the performance controller's averages and extremes at the moment of closing.
            _analyticsEvents.SendEventBattleFinish(Mathf.RoundToInt(_gameRoundController.TimePassed),EBattleFinishReason.Normal, _kills, battleResult, _reward, _currentRank, _battlePerfomanceController.GetAverageFps(), _battlePerfomanceController.GetMinFps(), _battlePerfomanceController.GetAveragePing(), _battlePerfomanceController.GetMaxPing(), _gameRoundController.GetCurrentGameMode());
        }
        
        private void SendAnalyticsReward(int reward)
        {
            _analyticsEvents.SendEventSoftCurrency(ESoftCurrencyCategory.Reward, string.Empty, ESoftCurrencyScreen.BattleResults, reward);
        }
    }
}
