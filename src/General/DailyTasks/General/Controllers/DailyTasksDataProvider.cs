/*
 * Loads task definitions from a JSON resource whose keys are numeric id strings, and answers
 * lookups by id, by rank, or a random pick within a rank. LoadData must run first; before that
 * _dailyTasks is null and every lookup throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using General.ResourceProviders.Interfaces;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Interfaces;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;

namespace General.DailyTasks.General.Controllers
{
    internal class DailyTasksDataProvider : IDailyTasksDataProvider
    {
        private readonly IResourceProvider _resourceProvider;

        private IDictionary<int, DailyTaskData> _dailyTasks;

        public DailyTasksDataProvider(
            IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string jsonPath)
        {
            var jsonAsset = _resourceProvider.LoadAsset<TextAsset>(jsonPath);

            if (jsonAsset == null)
            {
                throw new Exception($"Error. Json: {jsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jsonAsset.text))
            {
                throw new Exception($"Error. Json file is empty.");
            }

            var deserializedJsonAsset = JsonMapper.ToObject<Dictionary<string, DailyTaskData>>(jsonAsset.text);
            // int.Parse throws FormatException for a non-numeric key. The parsed key is the lookup
            // id, and the Id property inside each entry is not compared with it.
            _dailyTasks = deserializedJsonAsset.ToDictionary(k => int.Parse(k.Key), v => v.Value);
        }

        public IEnumerable<DailyTaskData> GetAllDailyTasks()
        {
            return _dailyTasks.Values;
        }

        public DailyTaskData GetDailyTaskById(int id)
        {
            if (_dailyTasks.ContainsKey(id))
            {
                return _dailyTasks[id];
            }
            else
            {
                // Unknown ids throw rather than return null, so callers such as AddProgress fail
                // on a stored id missing from the data.
                throw new Exception($"Error. Not found daily task data, by id: {id}");
            }
        }

        public IEnumerable<DailyTaskData> GetDailyTasksByRank(int rank)
        {
            // Lazy query, re-evaluated against the current dictionary each time it is enumerated.
            return _dailyTasks.Values.Where(d => d.Rank == rank);
        }

        public DailyTaskData GetRandomDailyTaskByRank(int rank)
        {
            // Shuffles every task by a random key from Unity's global generator, then keeps the
            // first one with the rank. It returns null when no task has that rank.
            return _dailyTasks.Values.OrderBy(r => Random.value).Where(r => r.Rank == rank).FirstOrDefault();
        }
    }
}
