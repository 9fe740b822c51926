/*
 * Loads skin shop entries from a JSON text asset into a dictionary keyed by skin name. It answers
 * lookups by name, by SKU, or as a full list. LoadData must run first, because every lookup throws
 * while nothing is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using General.ResourceProviders.Interfaces;
using General.SkinsDataProvider.Data;
using General.SkinsDataProvider.Interfaces;
using LitJson;
using UnityEngine;

namespace General.SkinsDataProvider.Controllers
{
    public class SkinsDataProvider : ISkinsDataProvider
    {
        private readonly IResourceProvider _resourceProvider;

        private IDictionary<string, ShopSkinData> _skins;

        public SkinsDataProvider(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string skinsJsonPath)
        {
            var jsonFile = _resourceProvider.LoadAsset<TextAsset>(skinsJsonPath);
            if (jsonFile == null) throw new Exception($"Error. Json: {skinsJsonPath} - not found in resources.");
            if (string.IsNullOrEmpty(jsonFile.text)) throw new Exception("Error. Json file is empty.");

            // LitJson maps each top-level key to a ShopSkinData, and a second LoadData replaces
            // the whole set.
            _skins = JsonMapper.ToObject<Dictionary<string, ShopSkinData>>(jsonFile.text);
        }

        public ShopSkinData GetShopSkinDataByName(string name)
        {
            if (_skins == null) throw new Exception("Error. Data not loaded.");
            if (!_skins.ContainsKey(name)) throw new Exception($"Error. Not found data for skin name: {name}");

            return _skins[name];
        }

        public ShopSkinData GetShopSkinDataBySKU(string sku)
        {
            if (_skins == null) throw new Exception("Error. Data not loaded.");

            // Scans entries in order. With no match, FirstOrDefault yields a default pair whose
            // Value is null, so the caller gets null instead of the exception the name lookups
            // throw.
            return _skins.FirstOrDefault(x => x.Value.SKU == sku).Value;
        }

        public IEnumerable<ShopSkinData> GetShopSkinDatas() => _skins == null ? throw new Exception("Error. Data not loaded.") : _skins.Values;

        public Material GetMaterilHands(string name)
        {
            if (_skins == null) throw new Exception("Error. Data not loaded.");
            if (!_skins.ContainsKey(name)) throw new Exception($"Error. Not found data for skin name: {name}");

            // Same checks as GetShopSkinDataByName, but returns only the hands material.
            return _skins[name].Hands;
        }
    }
}
