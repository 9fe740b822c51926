/*
 * Loads death-area step settings from a JSON text asset whose object keys are step numbers, and
 * serves them by index. An index that is absent returns null, which DeathAreaController treats as
 * the end of the step sequence.
 */
using GameCore.Game.DeathArea.Data;
using GameCore.Game.DeathArea.Interfaces;
using General.ResourceProviders.Interfaces;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameCore.Game.DeathArea.Controllers {
    public class DeathAreaDataProvider : IDeathAreaDataProvider {
        private readonly IResourceProvider _resourceProvider;

        /// <summary>
        /// Starts as an empty dictionary, so every lookup made before LoadData returns null.
        /// </summary>
        private IDictionary<int, DeathAreaStepData> _stepDatas;

        public DeathAreaDataProvider(IResourceProvider resourceProvider) {
            _resourceProvider = resourceProvider;
            _stepDatas = new Dictionary<int, DeathAreaStepData>();
        }

        public void LoadData(string jsonPath) {
            TextAsset jfile = _resourceProvider.LoadAsset<TextAsset>(jsonPath);
            if (jfile == null) {
                throw new Exception($"Error. Json: {jsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jfile.text)) {
                throw new Exception("Error. Json file is empty.");
            }

            // Each string key is parsed with Int32.Parse. A non-numeric key throws
            // FormatException. Keys such as "1" and "01" parse to the same number, so ToDictionary
            // throws ArgumentException. In both cases the previous data stays in place, because
            // the assignment happens only after parsing completes.
            _stepDatas = JsonMapper.ToObject<Dictionary<string, DeathAreaStepData>>(jfile.text)
                .ToDictionary(k => Int32.Parse(k.Key), v => v.Value);
        }

        public DeathAreaStepData GetStepData(int index) {
            if (_stepDatas == null) {
                throw new Exception("Error. Data not loaded.");
            }

            return FindStepData(index);
        }

        /// <summary>
        /// With keys 0, 1 and 2, index 3 returns null.
        /// </summary>
        public DeathAreaStepData FindStepData(int indexKey) {
            if (_stepDatas.ContainsKey(indexKey)) {
                return _stepDatas[indexKey];
            }

            return null;
        }
    }
}
