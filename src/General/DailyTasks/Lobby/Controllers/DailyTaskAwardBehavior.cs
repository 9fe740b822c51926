/*
 * Grants a daily task's reward and shows it in the award window. It first stamps the progress
 * record with the current UTC time as its timer start and persists it, then credits the reward.
 * The Danger currency goes into the shared data counter, which is saved on its own, and every
 * other currency type goes through the currency storage. Both branches then open the award window
 * with the translated title and the amount, and close it from the window's own callback whatever
 * result it reports.
 */
using System;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using GameCore.Lobby.ItemAwardWindow.Enums;
using GameCore.Lobby.ItemAwardWindow.Interfaces;
using GameCore.Shared;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Interfaces;
using General.DailyTasks.Lobby.Interfaces;
using PluginWrappers.Localization.Interfaces;

namespace General.DailyTasks.Lobby.Controllers
{
    /// <summary>
    /// Награда за выполнение задания
    /// </summary>
    public class DailyTaskAwardBehavior : IDailyTaskAwardBehavior
    {
        private readonly SharedData _sharedData;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly ICurrencyStorage _currencyStorage;
        private readonly IItemAwardWindowController _itemAwardWindowController;
        private readonly ITranslator _translator;

        public DailyTaskAwardBehavior(IDailyTasksProgressStorage dailyTasksProgressStorage, SharedData sharedData, ICurrencyStorage currencyStorage, IItemAwardWindowController itemAwardWindowController, ITranslator translator)
        {
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _sharedData = sharedData;
            _currencyStorage = currencyStorage;
            _itemAwardWindowController = itemAwardWindowController;
            _translator = translator;
        }

        public void Award(DailyTaskData dailyTaskData, DailyTaskProgressData dailyTaskProgressData)
        {
            // The window controller locks a task whose timer start is set, shows a countdown, and
            // replaces the task once the daily delay has passed from this moment.
            dailyTaskProgressData.StartTimerTime = DateTime.UtcNow;
            _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyTaskProgressData);
            _dailyTasksProgressStorage.SaveTasks();

            if (dailyTaskData.RewardType == ECurrencyType.Danger)
            {
                _sharedData.PlayerDangerFixed += dailyTaskData.RewardValue;
                _sharedData.Save();
                
                _itemAwardWindowController.ShowCurrency(dailyTaskData.RewardType, _translator.Get("REWARD"), dailyTaskData.RewardValue.ToString(), result =>
                {
                    _itemAwardWindowController.Close();
                });
            }
            else
            {
                _currencyStorage.AddCurrency(dailyTaskData.RewardType, dailyTaskData.RewardValue);
                
                _itemAwardWindowController.ShowCurrency(dailyTaskData.RewardType, _translator.Get("REWARD"), dailyTaskData.RewardValue.ToString(), result =>
                {
                    _itemAwardWindowController.Close();
                });
            }
        }
    }
}
