/*
 * Holds the progress of one task per rank slot, keyed by rank and persisted as JSON under one
 * PlayerPrefs key. Initialization either restores that map or creates empty slots for ranks 1 to
 * 3. AddProgress resolves each filled slot's definition through the data provider and advances
 * matching tasks. SaveTasks writes the map back, and nothing is saved until it is called.
 * Initialization must run first, and the provider must already hold every task id stored in the
 * slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using LitJson;
using UnityEngine;

namespace General.DailyTasks.General.Controllers
{
    internal class DailyTasksProgressStorage : IDailyTasksProgressStorage
    {
        private const string DailyTaskProgressPrefsKey = "dailyTaskProgress";
        private const int RankCount = 3;

        private readonly IDailyTasksDataProvider _dailyTasksDataProvider;

        private IDictionary<int, DailyTaskProgressData> _dailyTaskProgress;

        public DailyTasksProgressStorage(
            IDailyTasksDataProvider dailyTasksDataProvider)
        {
            _dailyTasksDataProvider = dailyTasksDataProvider;
        }

        public void Initialization()
        {
            var savedData = PlayerPrefs.GetString(DailyTaskProgressPrefsKey, string.Empty);

            if (string.IsNullOrEmpty(savedData))
            {
                _dailyTaskProgress = new Dictionary<int, DailyTaskProgressData>();

                for (var i = 1; i <= RankCount; i++)
                {
                    // Null marks a rank slot with no assigned task; AddProgress skips such slots.
                    _dailyTaskProgress.Add(i, null);
                }
            }
            else
            {
                var deserializedSavedData = JsonMapper.ToObject<Dictionary<string, DailyTaskProgressData>>(savedData);
                _dailyTaskProgress = deserializedSavedData.ToDictionary(k => int.Parse(k.Key), v => v.Value);
            }
        }

        public IEnumerable<DailyTaskProgressData> GetDailyTaskProgressDatas()
        {
            return _dailyTaskProgress.Values;
        }

        public DailyTaskProgressData GetDailyTaskProgressDataByRank(int rank)
        {
            // Returns null both for an unknown rank and for an empty slot.
            return _dailyTaskProgress.ContainsKey(rank) ? _dailyTaskProgress[rank] : default;
        }

        public void AddProgress(EDailyTasksType taskType, int value = 1)
        {
            foreach (var dailyTask in _dailyTaskProgress)
            {
                if (dailyTask.Value != null)
                {
                    // Throws if the stored TaskId is not in the loaded definitions.
                    var dailyTaskData = _dailyTasksDataProvider.GetDailyTaskById(dailyTask.Value.TaskId);

                    if (dailyTaskData.TaskType == taskType)
                    {
                        // The definition's flag decides; the progress record's own
                        // FullValueForDone field is not read here.
                        if (dailyTaskData.FullValueForDone)
                        {
                            // For these two types a reported value at or below the target
                            // completes the task: target 3 with value 2 completes it, value 4 does
                            // not.
                            if (taskType == EDailyTasksType.HitTheTopInBattleRoyale ||
                                taskType == EDailyTasksType.HitTheTopInDeatmatch)
                            {
                                if (dailyTaskData.Value >= value)
                                {
                                    dailyTask.Value.Progress = dailyTaskData.Value;
                                }
                            }
                            else
                            {
                                // For other one-step tasks, a value at or above the target
                                // completes it.
                                if (dailyTaskData.Value <= value)
                                {
                                    dailyTask.Value.Progress = dailyTaskData.Value;
                                }
                            }
                        }
                        else
                        {
                            // Accumulating tasks stop at the target. Example: target 10, progress
                            // 8, add 5 gives 13, which is clamped to 10, and later calls leave it
                            // unchanged.
                            if (dailyTask.Value.Progress < dailyTaskData.Value)
                            {
                                dailyTask.Value.Progress += value;

                                if (dailyTask.Value.Progress > dailyTaskData.Value)
                                {
                                    dailyTask.Value.Progress = dailyTaskData.Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void SaveTasks()
        {
            // Keys become strings for the JSON object; Initialization parses them back with
            // int.Parse, and empty slots are written as null.
            var serializedData = JsonMapper.ToJson(_dailyTaskProgress.ToDictionary(k => k.Key.ToString(), v => v.Value));
            PlayerPrefs.SetString(DailyTaskProgressPrefsKey, serializedData);
        }

        public void SetDailyTaskProgressData(DailyTaskProgressData progressData)
        {
            if (progressData == null)
            {
                throw new Exception($"Error. Setted progress data is null");
            }

            // Adds or replaces the slot for the record's rank; a rank outside 1 to 3 creates a new
            // slot. The change is kept only in memory until SaveTasks.
            _dailyTaskProgress[progressData.Rank] = progressData;
        }
    }
}
