/*
 * Runs the lobby window of daily tasks. Initialization builds one row per stored progress slot,
 * fills empty slots with a random task of that slot's rank, and renders each row. CustomUpdate
 * then counts down two timers each frame: the skip cooldown that unlocks the Skip button, and the
 * daily lock that follows claiming a reward, after which the slot gets a new task. Row buttons
 * either claim a completed task's reward through the award behavior or open the skip dialog. On
 * confirmation, the dialog charges currency or plays a rewarded ad, grants the reward and replaces
 * the task. Changed slots are written back to the progress storage and saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using GameCore.Game.Pool.Interfaces;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Interfaces;
using General.DailyTasks.Lobby.Data;
using General.DailyTasks.Lobby.Enums;
using General.DailyTasks.Lobby.Interfaces;
using General.DailyTasks.Lobby.Views;
using General.Interfaces;
using MVC.Interfaces;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace General.DailyTasks.Lobby.Controllers
{
    internal class DailyTasksWindowController : IDailyTasksWindowController, ILogic<EDailyTasksWindowLogicUnit>, IUpdatable, IDisposable
    {
        private const string DailyTaskViewName = "DailyTask";

        private readonly IPoolWrapper _poolWrapper;
        private readonly ITranslator _translator;
        private readonly IDailyTasksDataProvider _dailyTasksDataProvider;
        private readonly IIconsDataProvider _iconsDataProvider;
        private readonly IDailyTaskAwardBehavior _dailyTaskAwardBehavior;
        private readonly IAds _ads;
        private readonly ICurrencyStorage _currencyStorage;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly IDailyTaskSkipMessage _dailyTaskSkipMessage;
        
        public int DailyTaskCount = 3;

        /// <summary>
        /// One entry per visible task slot. Entries are structs, so replacing a slot's task means
        /// removing the old entry and adding a new one.
        /// </summary>
        private readonly IList<DailyTaskUpdatable> _dailyTaskUpdatables;
        /// <summary>
        /// Lock length after a reward is claimed: a task claimed at 08:00 UTC gets a new task at
        /// 08:00 UTC the next day.
        /// </summary>
        private readonly TimeSpan DailyDelayTimeSpan = new TimeSpan(24, 00, 00);

        private IBinder<EDailyTasksWindowLogicUnit> _binder;
        
        public DailyTasksWindowController(IPoolWrapper poolWrapper, ITranslator translator, IDailyTasksDataProvider dailyTasksDataProvider,
            IIconsDataProvider iconsDataProvider, IDailyTaskAwardBehavior dailyTaskAwardBehavior, IAds ads, ICurrencyStorage currencyStorage,
            IDailyTasksProgressStorage dailyTasksProgressStorage, IDailyTaskSkipMessage dailyTaskSkipMessage)
        {
            _poolWrapper = poolWrapper;
            _translator = translator;
            _dailyTasksDataProvider = dailyTasksDataProvider;
            _iconsDataProvider = iconsDataProvider;
            _dailyTaskAwardBehavior = dailyTaskAwardBehavior;
            _ads = ads;
            _currencyStorage = currencyStorage;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _dailyTaskSkipMessage = dailyTaskSkipMessage;

            _dailyTaskUpdatables = new List<DailyTaskUpdatable>();
            
            // Re-renders all rows when the language changes; the subscription is removed in
            // Dispose.
            _translator.OnLanguageChange += OnLanguageChange;
        }

        private void OnLanguageChange()
        {
            foreach (var updatable in _dailyTaskUpdatables)
            {
                UpdateDailyTaskView(updatable);
            }
        }

        public void BinderInitialize(IBinder<EDailyTasksWindowLogicUnit> binder)
        {
            _binder = binder;
        }

        /// <summary>
        /// Requires BinderInitialize first, since each spawned row is attached to the window
        /// through the binder.
        /// </summary>
        public void Initialization()
        {
            var dailyTaskProgressDatas = _dailyTasksProgressStorage.GetDailyTaskProgressDatas();

            int rank = 1;
            bool isNeedSave = false;

            // Slots are walked in stored order, and the counter doubles as the rank for empty
            // slots. With stored [A, null, C], the second slot gets a random rank-2 task whose
            // type differs from A's.
            foreach (var progressData in dailyTaskProgressDatas.ToArray())
            {
                if (progressData == null)
                {
                    // A filled-in slot is new data, so the storage is saved once after the loop.
                    isNeedSave = true;
                }
                
                var view = _poolWrapper.Spawn(DailyTaskViewName, Vector3.zero, Quaternion.identity, null).GetComponent<DailyTaskView>();
                var data = progressData != null
                    ? _dailyTasksDataProvider.GetDailyTaskById(progressData.TaskId)
                    : GetUniqueDailyTaskData(rank);
                var dailyTaskProgressData = progressData ?? CreateDailyTaskProgressData(data);
                
                // Stores the record whether it was loaded or just created; only created ones
                // trigger the save below.
                _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyTaskProgressData);

                var dailyTaskUpdatable = new DailyTaskUpdatable
                {
                    Data = data,
                    ProgressData = dailyTaskProgressData,
                    View = view
                };
                
                UpdateDailyTaskView(dailyTaskUpdatable);
                    
                _dailyTaskUpdatables.Add(dailyTaskUpdatable);
                _binder.InvokeEvent(EDailyTasksWindowLogicUnit.AttachObject, view.transform);

                rank++;
            }
            
            if (isNeedSave)
            {
                _dailyTasksProgressStorage.SaveTasks();
            }
        }

        private DailyTaskProgressData CreateDailyTaskProgressData(DailyTaskData dailyTaskData)
        {
            // A new record starts at zero progress and has no timer start, so the row is unlocked.
            // Its creation time is set to now, which starts the skip cooldown.
            return new DailyTaskProgressData
            {
                Rank = dailyTaskData.Rank,
                TaskId = dailyTaskData.Id,
                Progress = 0,
                TargetProgress = dailyTaskData.Value,
                FullValueForDone = dailyTaskData.FullValueForDone,
                CreateTaskTime = DateTime.UtcNow,
                StartTimerTime = null
            };
        }

        private DailyTaskData GetUniqueDailyTaskData(int rank)
        {
            // Picks a random task of the given rank whose type is not used by any slot already in
            // the list, comparing by task type rather than id. Ordering by a random key shuffles
            // the candidates, and FirstOrDefault returns null when none remain.
            return _dailyTasksDataProvider.GetAllDailyTasks()
                .Where(t => t != null && !_dailyTaskUpdatables.Any(u => u.Data.TaskType == t.TaskType) && t.Rank == rank)
                .OrderBy(r => UnityEngine.Random.value)
                .FirstOrDefault();
        }

        private DailyTaskUpdatable ReplaceDailyTaskToNew(DailyTaskUpdatable dailyTaskUpdatable)
        {
            // The old entry is still in the list here, so the new task never repeats the replaced
            // task's type.
            var newData = GetUniqueDailyTaskData(dailyTaskUpdatable.Data.Rank);
            var newProgressData = CreateDailyTaskProgressData(newData);
            var newUpdatable = new DailyTaskUpdatable
            {
                Data = newData,
                ProgressData = newProgressData,
                View = dailyTaskUpdatable.View
            };
           
            _dailyTasksProgressStorage.SetDailyTaskProgressData(newProgressData);
            _dailyTasksProgressStorage.SaveTasks();
                
            // Remove matches the struct entry by its field values. The replacement is appended,
            // while the row keeps its view and so its place on screen.
            _dailyTaskUpdatables.Remove(dailyTaskUpdatable);
            _dailyTaskUpdatables.Add(newUpdatable);

            return newUpdatable;
        }

        private void UpdateDailyTaskView(DailyTaskUpdatable dailyTaskUpdatable)
        {
            // A set timer start means the reward was claimed, so the row shows only the lock area
            // until the daily delay ends.
            if (dailyTaskUpdatable.ProgressData.StartTimerTime != null)
            {
                dailyTaskUpdatable.View.SetLockState(true);
            }
            else
            {
                dailyTaskUpdatable.View.SetLockState(false);

                // All-or-nothing tasks show binary text and a binary bar that count only an exact
                // match: 10 of 10 shows 1/1, while 7 of 10 shows 0/1. Other tasks show a fraction,
                // e.g. 3 of 10 gives "3/10" and a bar at 0.3.
                var progress = dailyTaskUpdatable.Data.FullValueForDone
                    ? dailyTaskUpdatable.ProgressData.Progress == dailyTaskUpdatable.Data.Value ? "1/1" : "0/1"
                    : $"{dailyTaskUpdatable.ProgressData.Progress}/{dailyTaskUpdatable.Data.Value}";
                var progressValue = dailyTaskUpdatable.Data.FullValueForDone
                    ? dailyTaskUpdatable.ProgressData.Progress == dailyTaskUpdatable.Data.Value ? 1 : 0
                    : (float) dailyTaskUpdatable.ProgressData.Progress / dailyTaskUpdatable.Data.Value;
                
                // The translated caption is a format string keyed by task type, with the target
                // value filling its first placeholder.
                dailyTaskUpdatable.View.SetInfo(
                    string.Format(_translator.Get($"DailyTasks/{dailyTaskUpdatable.Data.TaskType.ToString()}"), dailyTaskUpdatable.Data.Value),
                    progress, progressValue);
                dailyTaskUpdatable.View.SetReward(_iconsDataProvider.GetCurrencySprite(dailyTaskUpdatable.Data.RewardType),
                    dailyTaskUpdatable.Data.RewardValue);

                // Completed rows get a Take button. Its callback locks the row at once and zeroes
                // progress before awarding. The zero matters because the daily lock countdown only
                // runs for rows that are not completed.
                if (dailyTaskUpdatable.IsCompleted)
                {
                    dailyTaskUpdatable.View.SetTakeRewarInfo(_translator.Get("TAKE"));
                    dailyTaskUpdatable.View.SetActionCallback(() =>
                    {
                        dailyTaskUpdatable.View.SetLockState(true);
                        dailyTaskUpdatable.ProgressData.StartTimerTime = DateTime.UtcNow;
                        dailyTaskUpdatable.ProgressData.Progress = 0;
                        
                        _dailyTaskAwardBehavior.Award(dailyTaskUpdatable.Data, dailyTaskUpdatable.ProgressData);
                    });
                }
                else
                {
                    // A null creation time means the skip cooldown has finished, so the Skip
                    // button is enabled. While the cooldown runs, CustomUpdate sets the label each
                    // frame with the button disabled.
                    if (dailyTaskUpdatable.ProgressData.CreateTaskTime == null)
                    {
                        dailyTaskUpdatable.View.SetSkipInfo(string.Empty, _translator.Get("SKIP"), true);
                    }
                    
                    dailyTaskUpdatable.View.SetActionCallback(() =>
                    {
                        // Skipping grants the reward and puts a fresh task of the same rank into
                        // the same row.
                        Action skipAction = () =>
                        {
                            _dailyTaskAwardBehavior.Award(dailyTaskUpdatable.Data, dailyTaskUpdatable.ProgressData);
                            var newDailyTaskUpdatable = ReplaceDailyTaskToNew(dailyTaskUpdatable);
                            UpdateDailyTaskView(newDailyTaskUpdatable);
                        };
                        
                        _dailyTaskSkipMessage.Show(dailyTaskUpdatable.Data.SkipType, dailyTaskUpdatable.Data.SkipCost,
                            dailyTaskUpdatable.Data.RewardType, dailyTaskUpdatable.Data.RewardValue, result =>
                            {
                                if (result)
                                {
                                    if (dailyTaskUpdatable.Data.SkipType == ECurrencyType.Ad)
                                    {
                                        // The reward only follows a finished ad, and the dialog
                                        // closes whatever the ad result.
                                        _ads.ShowRewarded((adsResult) =>
                                        {
                                            if (adsResult == EShowResult.Finished)
                                            {
                                                skipAction.Invoke();
                                            }
                                            
                                            _dailyTaskSkipMessage.Close();
                                        });
                                    }
                                    else
                                    {
                                        // The skip cost comes from the replaced task's data
                                        // captured by the closure.
                                        skipAction.Invoke();
                                        
                                        _currencyStorage.SpendCurrency(dailyTaskUpdatable.Data.SkipType, dailyTaskUpdatable.Data.SkipCost);
                                        _dailyTaskSkipMessage.Close();
                                    }
                                }
                                else
                                {
                                    _dailyTaskSkipMessage.Close();
                                }
                            });
                    });
                }
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            foreach (var dailyTaskUpdatable in _dailyTaskUpdatables)
            {
                if (CheckAvailableNewTasksTimer(dailyTaskUpdatable))
                {
                    // A replacement removes and appends an entry in the list being enumerated,
                    // which would make the List enumerator throw on its next step. The loop
                    // therefore stops here, and the remaining rows are handled next frame.
                    break;
                }

                CheckAvailableSkipTimer(dailyTaskUpdatable);
            }
        }

        /// <summary>
        /// Проверка доступности пропуска задания
        /// </summary>
        private void CheckAvailableSkipTimer(DailyTaskUpdatable dailyTaskUpdatable)
        {
            if (!dailyTaskUpdatable.IsCompleted)
            {
                // Example: a task created at 10:00 with 30 skip minutes shows "0h 18m 0s" at 10:12
                // with the button disabled. From 10:30 the creation time is cleared and saved, so
                // the Skip button is also enabled after a restart.
                if (dailyTaskUpdatable.ProgressData.CreateTaskTime != null)
                {
                    var skipTime = dailyTaskUpdatable.ProgressData.CreateTaskTime.Value
                        .Add(new TimeSpan(0, dailyTaskUpdatable.Data.SkipTimeMinutes, 0));
                    var totalTime = skipTime.Subtract(DateTime.UtcNow);

                    if (totalTime.TotalSeconds <= 0)
                    {
                        dailyTaskUpdatable.ProgressData.CreateTaskTime = null;
                        dailyTaskUpdatable.View.SetSkipInfo(string.Empty, _translator.Get("SKIP"), true);
                        
                        _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyTaskUpdatable.ProgressData);
                        _dailyTasksProgressStorage.SaveTasks();
                    }
                    else
                    {
                        dailyTaskUpdatable.View.SetSkipInfo($"{totalTime.Hours}h {totalTime.Minutes}m {totalTime.Seconds}s", _translator.Get("SKIP"), false);
                    }
                }
            }
        }

        private bool CheckAvailableNewTasksTimer(DailyTaskUpdatable dailyTaskUpdatable)
        {
            if (!dailyTaskUpdatable.IsCompleted)
            {
                // The countdown applies to rows whose timer start is set, which the Take callback
                // does.
                if (dailyTaskUpdatable.ProgressData.StartTimerTime != null)
                {
                    var end = dailyTaskUpdatable.ProgressData.StartTimerTime.Value.Add(DailyDelayTimeSpan);
                    var timeLeft = end.Subtract(DateTime.UtcNow);

                    if (timeLeft.TotalSeconds <= 0)
                    {
                        var newDailyTaskUpdatable = ReplaceDailyTaskToNew(dailyTaskUpdatable);
                        UpdateDailyTaskView(newDailyTaskUpdatable);
                        return true;
                    }

                    // Remaining time of the daily delay is shown as hours, minutes and seconds.
                    dailyTaskUpdatable.View.SetLockInfo($"{timeLeft.Hours}h {timeLeft.Minutes}m {timeLeft.Seconds}s");
                }
            }

            return false;
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
