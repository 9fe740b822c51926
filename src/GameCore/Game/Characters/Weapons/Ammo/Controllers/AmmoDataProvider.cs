/*
 * Loads ammo definitions from a JSON text asset into a dictionary keyed by the JSON root's keys
 * and serves them to callers. LoadData must run before any lookup. Each entry needs Name, Icon,
 * Type and Quantity, and the icon is loaded as a Sprite through the resource provider. GetAmmoData
 * hands out a new data object on each call, while GetAllAmmoData exposes the stored ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Weapons.Ammo.Interfaces;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.ResourceProviders.Interfaces;
using MiniJson;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Ammo.Controllers
{
    public class AmmoDataProvider : IAmmoDataProvider
    {
        private readonly IResourceProvider _resourceProvider;
        private readonly IDictionary<string, IInventoryItemData> _ammos;

        public AmmoDataProvider(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
            _ammos = new Dictionary<string, IInventoryItemData>();
        }

        public void LoadData(string ammoJsonPath)
        {
            var ammosJson = _resourceProvider.LoadAsset<TextAsset>(ammoJsonPath);

            if (ammosJson == null)
            {
                throw new Exception($"Error. Json: {ammoJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(ammosJson.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            // The root must be a JSON object of objects; each inner object supplies the four
            // fields read below, with Type converted to EInventoryItemType.
            var resources = Json.Deserialize(ammosJson.text) as IDictionary<string, object>;

            foreach (var resource in resources)
            {
                var data = resource.Value as IDictionary<string, object>;
                var ammo = new InventoryItemData(data["Name"] as string,
                    _resourceProvider.LoadAsset<Sprite>(data["Icon"] as string),
                    (Inventory.Structure.Enums.EInventoryItemType) Convert.ToInt32(data["Type"]),
                    Convert.ToInt32(data["Quantity"]));

                // Dictionary.Add throws on a key already present, so calling LoadData again with
                // overlapping keys fails instead of replacing entries.
                _ammos.Add(resource.Key, ammo);
            }
        }

        public IInventoryItemData GetAmmoData(string ammoKey)
        {
            if (_ammos == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            if (!_ammos.ContainsKey(ammoKey))
            {
                throw new Exception($"Error. Not found data for ammoKey: {ammoKey}");
            }

            var ammo = _ammos[ammoKey];
            // Builds a fresh InventoryItemData from the stored fields, so each caller gets its own
            // instance rather than the cached one.
            var ammoData = new InventoryItemData(ammo.Name, ammo.Icon, ammo.ItemType, ammo.Quantity);
            return ammoData;
        }

        public IEnumerable<IInventoryItemData> GetAllAmmoData()
        {
            if (_ammos == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            return _ammos.Values;
        }
        
        public string GetRandomAmmoKey()
        {
            // Orders entries by random sort keys and takes the first; with no entries loaded,
            // FirstOrDefault yields a default pair whose Key is null.
            return _ammos.OrderBy(a => UnityEngine.Random.value).FirstOrDefault().Key;
        }
    }
}
