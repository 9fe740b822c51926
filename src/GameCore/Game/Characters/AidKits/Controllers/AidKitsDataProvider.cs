/*
 * Loads aid kit definitions from a JSON text asset into a dictionary keyed by kit key and serves
 * lookups from it. LoadData must run before either getter, which throw otherwise. A missing asset,
 * empty text or unknown key also throws. Calling LoadData again replaces the earlier data.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.AidKits.Data;
using GameCore.Game.Characters.AidKits.Interfaces;
using General.ResourceProviders.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Game.Characters.AidKits.Controllers
{
    public class AidKitsDataProvider : IAidKitsDataProvider
    {
        private readonly IResourceProvider _resourceProvider;
        private IDictionary<string, AidKitData> _aidKitsData;

        public AidKitsDataProvider(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string aidKitsJsonPath)
        {
            TextAsset aidKitsJsonFile = _resourceProvider.LoadAsset<TextAsset>(aidKitsJsonPath);

            if (aidKitsJsonFile == null)
                throw new Exception($"Error. Json: {aidKitsJsonPath} - not found in resources.");

            if (string.IsNullOrEmpty(aidKitsJsonFile.text))
                throw new Exception($"Error. Json file is empty.");

            // LitJson maps each top-level JSON property name to one AidKitData entry.
            _aidKitsData = JsonMapper.ToObject<Dictionary<string, AidKitData>>(aidKitsJsonFile.text);
        }

        public AidKitData GetAidKitData(string aidKitKey)
        {
            if (_aidKitsData == null)
                throw new Exception($"Error. Data not loaded.");

            if (!_aidKitsData.ContainsKey(aidKitKey))
                throw new Exception($"Error. Not found data for aidKitKey: {aidKitKey}");

            return _aidKitsData[aidKitKey];
        }

        public IEnumerable<AidKitData> GetAllAidKitsData()
        {
            if (_aidKitsData == null)
                throw new Exception($"Error. Data not loaded.");

            // Returns the dictionary's own value collection, not a copy.
            return _aidKitsData.Values;
        }
    }
}
