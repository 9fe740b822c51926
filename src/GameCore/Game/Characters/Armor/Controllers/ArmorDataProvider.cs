/*
 * Loads armor definitions from a JSON text asset into a dictionary keyed by armor key and serves
 * lookups from it. LoadData must run before GetArmorData or GetAllArmorsData, which both throw
 * while nothing is loaded.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Armor.Data;
using GameCore.Game.Characters.Armor.Interfaces;
using General.ResourceProviders.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Game.Characters.Armor.Controllers
{
    public class ArmorDataProvider : IArmorDataProvider
    {
        private readonly IResourceProvider _resourceProvider;

        private IDictionary<string, ArmorData> _armorsData;

        public ArmorDataProvider(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string armorJsonPath)
        {
            TextAsset armoursText = _resourceProvider.LoadAsset<TextAsset>(armorJsonPath);

            // A null asset is treated as a missing resource and reported with the path that was
            // asked for.
            if (armoursText == null)
            {
                throw new Exception($"Error. Json: {armorJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(armoursText.text))
            {
                throw new Exception($"Error. Json file is empty.");
            }

            // The JSON must be one object whose property names are the armor keys; each call
            // replaces the whole dictionary rather than merging into it.
            _armorsData = JsonMapper.ToObject<Dictionary<string, ArmorData>>(armoursText.text);
        }

        public ArmorData GetArmorData(string armorKey)
        {
            if (_armorsData == null)
            {
                throw new Exception($"Error. Data not loaded.");
            }

            // Missing keys throw an exception naming the key, so callers such as ArmorFactory fail
            // on unknown armor.
            if (!_armorsData.ContainsKey(armorKey))
            {
                throw new Exception($"Error. Not found data for armorKey: {armorKey}");
            }

            return _armorsData[armorKey];
        }

        public IEnumerable<ArmorData> GetAllArmorsData()
        {
            if (_armorsData == null)
            {
                throw new Exception($"Error. Data not loaded.");
            }

            return _armorsData.Values;
        }
    }
}
