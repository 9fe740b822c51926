/*
 * Loads the bank's pack definitions from a JSON resource into a lookup keyed by pack name and
 * serves them to the shop. LoadData must succeed before either getter is used; until then, both
 * throw.
 */
using General.ResourceProviders.Interfaces;
using GameCore.Lobby.Shop.Bank.Data;
using GameCore.Lobby.Shop.Bank.Interfaces;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Lobby.Shop.Bank.Controllers
{
    public class ShopIAPsDataProvider : IShopIAPsDataProvider
    {
        private readonly IResourceProvider _resourceProvider;
        /// <summary>
        /// Null until LoadData parses the file; a later LoadData replaces the whole lookup.
        /// </summary>
        private IDictionary<string, ShopIAPData> _iaps;

        public ShopIAPsDataProvider(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string iapsJsonPath)
        {
            var textAsset = _resourceProvider.LoadAsset<TextAsset>(iapsJsonPath);

            if (textAsset == null)
                throw new Exception($"Error. Json: {iapsJsonPath} - not found in resources.");

            if (string.IsNullOrEmpty(textAsset.text))
                throw new Exception("Error. Json file is empty.");

            // LitJson maps each top-level JSON key to a pack name and its object to a ShopIAPData.
            _iaps = JsonMapper.ToObject<Dictionary<string, ShopIAPData>>(textAsset.text);
        }

        public ShopIAPData GetShopIAPData(string name)
        {
            if (_iaps == null)
                throw new Exception("Error. Data not loaded.");

            // A missing name throws instead of returning null.
            if (!_iaps.ContainsKey(name))
                throw new Exception($"Error. Not found data for iap name: {name}");

            return _iaps[name];
        }

        public IEnumerable<ShopIAPData> GetShopIAPDatas()
        {
            if (_iaps == null)
                throw new Exception("Error. Data not loaded.");

            return _iaps.Values;
        }
    }
}
