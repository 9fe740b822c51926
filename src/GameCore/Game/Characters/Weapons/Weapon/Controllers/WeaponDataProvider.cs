/*
 * Loads weapon definitions from a JSON text resource into a dictionary keyed by weapon key and
 * answers lookups from it. LoadData must succeed first; GetWeaponData and GetAllWeaponDatas throw
 * while nothing is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using General.ResourceProviders.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Weapon.Controllers
{
    public class WeaponDataProvider : IWeaponDataProvider
    {
        private readonly IResourceProvider _resourceProvider;

        private IDictionary<string, WeaponData> _weaponDatas;

        public WeaponDataProvider(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        /// <summary>
        /// Throws when the asset is missing or its text is empty. The JSON must be an object
        /// mapping each weapon key to a WeaponData.
        /// </summary>
        public void LoadData(string weaponJsonPath)
        {
            TextAsset textAsset = _resourceProvider.LoadAsset<TextAsset>(weaponJsonPath);

            if (textAsset == null) 
                throw new Exception($"Error. Json: {weaponJsonPath} - not found in resources.");
            
            if (string.IsNullOrEmpty(textAsset.text)) 
                throw new Exception("Error. Json file is empty.");

            // Lets LitJson turn weapon type names into EWeaponType; Enum.Parse throws for a name
            // the enum does not contain.
            JsonMapper.RegisterImporter<string, EWeaponType>((string value) =>
                (EWeaponType) Enum.Parse(typeof(EWeaponType), value));
            
            _weaponDatas = JsonMapper.ToObject<Dictionary<string, WeaponData>>(textAsset.text);
        }

        public WeaponData GetWeaponData(string weaponKey)
        {
            if(_weaponDatas == null)
                throw new Exception("Error. Data not loaded.");
            
            // An unknown key throws instead of returning null, so callers get either valid data or
            // an exception.
            if (!_weaponDatas.ContainsKey(weaponKey)) 
                throw new Exception($"Error. Not found data for weaponKey: {weaponKey}");
            
            return _weaponDatas[weaponKey];
        }

        public IEnumerable<WeaponData> GetAllWeaponDatas()
        {
            if(_weaponDatas == null)
                throw new Exception("Error. Data not loaded.");
            
            // Returns only entries with Enable set. The query is lazy, so it reads the dictionary
            // when enumerated, not when returned.
            return _weaponDatas.Values.Where(w => w.Enable);
        }

        public string GetRandomWeaponKey()
        {
            // Shuffles by a random sort key and takes the first enabled entry whose type is not
            // Default. If none qualify, FirstOrDefault yields a default pair and the result is
            // null.
            return _weaponDatas.OrderBy(w => UnityEngine.Random.value).FirstOrDefault(w => w.Value.Enable && w.Value.WeaponType != EWeaponType.Default).Key;
        }
    }
}
