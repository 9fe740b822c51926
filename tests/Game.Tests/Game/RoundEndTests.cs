/*
 * Follows BattleResultsController from showing the results to pressing OK, with a recording view
 * bound to it and fixed rank and reward calculators. It checks the currency, daily-task,
 * shared-data and restart-data writes the controller makes along the way. A second test compares
 * DangerCalculatorSurvival results against each other.
 */
using System.Collections.Generic;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using GameCore.Game.AliveCounterBehavior.Interfaces;
using GameCore.Game.BattlePerfomace.Interfaces;
using GameCore.Game.BattleResults.Controllers;
using GameCore.Game.BattleResults.Enums;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.DangerCalculator.Implementations;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.RankCalculator.Interfaces;
using GameCore.Game.RewardCalculator.Interfaces;
using GameCore.Shared;
using General.AnalyticsEvents.Interfaces;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using General.SkinsDataProvider.Interfaces;
using General.WindowFSM.Interfaces;
using MVC;
using PluginWrappers.Advertisings.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    public class RoundEndTests
    {
        [Fact]
        public void TheResultsAwardTheRewardCountTheDailyTasksAndPlayAgainWritesTheRestartData()
        {
            Engine.Reset();
            var restart = new SharedRestartGameDataController();
            var sharedData = SharedData.GetDefault();
            IDailyTasksProgressStorage dailyTasks = Fake.Of<IDailyTasksProgressStorage>(out Fake dailyTasksFake);
            ICurrencyStorage currency = Fake.Of<ICurrencyStorage>(out Fake currencyFake);
            IWindowFSM<EGameWindowType> windows = Fake.Of<IWindowFSM<EGameWindowType>>(out Fake windowsFake);
            IGameRoundController round = Fake.Of<IGameRoundController>(out Fake roundFake);
            // The mode is Deathmatch, which selects the deathmatch daily tasks and is later copied
            // into the restart data.
            roundFake.Return(nameof(IGameRoundController.GetCurrentGameMode), EGameMode.Deathmatch);
            ITranslator translator = Fake.Of<ITranslator>(out Fake translatorFake);
            // The translator echoes its key, so the texts checked below come out untranslated.
            translatorFake.Returns[nameof(ITranslator.Get)] = args => args[0];
            // The room reports the local player as master with mapKey Forest, which the restart
            // data later carries as MapKey.
            var results = new BattleResultsController(Fake.Of<IAliveCounterBehavior>(), dailyTasks, windows, restart, round,
                Fake.Of<IBattlePerfomanceController>(), translator, Room.Properties(true, new Dictionary<string, object> { ["mapKey"] = "Forest" }),
                Fake.Of<ISkinsDataProvider>(), currency, Fake.Of<IAnalyticsEvents>(), sharedData, Fake.Of<IAds>());
            var view = new RecordingView<EBattleResultsLogicUnit>();
            // The view is bound before Initialize and Show, so it records every value the
            // controller sends.
            results.Bind(view);
            IRankCalculator rank = Fake.Of<IRankCalculator>(out Fake rankFake);
            // Rank 1 and average rank 1.5: with rank 1 the top task is counted along with the play
            // task, and 1.5 is copied to sharedData.AverageRank.
            rankFake.Return(nameof(IRankCalculator.CalculateRank), 1).Return(nameof(IRankCalculator.CalculateAverageRank), 1.5f);
            IRewardCalculator reward = Fake.Of<IRewardCalculator>(out Fake rewardFake);
            rewardFake.Return(nameof(IRewardCalculator.CalculateReward), 50);
            results.Initialize(Characters.Character<IPlayer>(kills: 4, isLocal: true), rank, reward);
            bool closed = false;
            results.SetOnCloseCallback(() => closed = true);

            results.Show();
            // ShowDanger passes 10 on to the calculator, and the stored danger equals
            // CalculateDanger(10, 1.5f, 1) using the average rank above.
            results.ShowDanger(new DangerCalculatorSurvival(), 10);

            Assert.True(results.IsOpen);
            Assert.Equal(new object[] { ECurrencyType.Soft, 50 }, currencyFake.CallsTo(nameof(ICurrencyStorage.AddCurrency))[0]);
            Assert.Equal(new[] { new object[] { EDailyTasksType.PlayDeatmatch, 1 }, new object[] { EDailyTasksType.HitTheTopInDeatmatch, 1 } },
                dailyTasksFake.CallsTo(nameof(IDailyTasksProgressStorage.AddProgress)));
            Assert.Equal(new object[] { "TOP #1" }, view.ValuesOf(EBattleResultsLogicUnit.SetRankText).ToArray());
            Assert.Equal(new object[] { "4" }, view.ValuesOf(EBattleResultsLogicUnit.SetKillsText).ToArray());
            Assert.Equal(1.5f, sharedData.AverageRank);
            Assert.Equal(new DangerCalculatorSurvival().CalculateDanger(10, 1.5f, 1), sharedData.PlayerDangerAbsolute);
            // Restart data is written only by OK, not by showing the results.
            Assert.False(restart.HasData);

            // The OK press goes through the bound view's binder, as a real view event would.
            view.Binder.InvokeEvent(EBattleResultsLogicUnit.OkButtonPress, null);

            Assert.True(closed);
            Assert.True(restart.HasData);
            Assert.Equal("Forest", restart.GetData().MapKey);
            Assert.Equal(EGameMode.Deathmatch, restart.GetData().GameMode);
            // After OK, the window machine advances to NothingWindow.
            Assert.Equal(new object[] { EGameWindowType.NothingWindow }, windowsFake.CallsTo(nameof(IWindowFSM<EGameWindowType>.Advance))[0]);
        }

        [Fact]
        public void TheDangerGrowsWithGamesAndAGoodAverageRank()
        {
            var danger = new DangerCalculatorSurvival();

            // With an average rank of 20 and a first argument of 20 the danger is exactly 0; a
            // lower average rank and a larger third argument each raise it.
            Assert.Equal(0, danger.CalculateDanger(20, 20f, 50));
            Assert.True(danger.CalculateDanger(20, 1f, 50) > danger.CalculateDanger(20, 10f, 50));
            Assert.True(danger.CalculateDanger(20, 1f, 100) > danger.CalculateDanger(20, 1f, 10));
        }
    }
}
