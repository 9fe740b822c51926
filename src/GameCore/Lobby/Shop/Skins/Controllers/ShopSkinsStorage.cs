/*
 * Keeps the names of owned skins and a per-skin ad-watch count in memory, and writes both to
 * PlayerPrefs as JSON strings. AddSkin, AddGetProgress and RemoveGetProgress only change memory,
 * so callers must call Save to persist. Load replaces each in-memory collection only when its
 * stored string is non-empty.
 */
using System.Collections.Generic;
using GameCore.Lobby.Shop.Skins.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Lobby.Shop.Skins.Controllers
{
    public class ShopSkinsStorage : IShopSkinsStorage
    {
        private const string StoragePrefsKey = "skin.storage";
        private const string GetProgressStoragePrefsKey = "skin.getprogress";

        private IList<string> _skinsStorage;
        private IDictionary<string, int> _getProgressStorage;
        public ShopSkinsStorage()
        {
            _skinsStorage = new List<string>();
            _getProgressStorage = new Dictionary<string,int>();
        }

        public void AddSkin(string skinName)
        {
            // Duplicates are ignored, so each name appears at most once.
            if (_skinsStorage.Contains(skinName) == false)
            {
                _skinsStorage.Add(skinName);
            }
        }

        /// <summary>
        /// Adds to an existing count or starts a new one, e.g. two calls with amount 1 give 2.
        /// </summary>
        public void AddGetProgress(string skinName, int amount)
        {
            if (_getProgressStorage.ContainsKey(skinName))
            {
                _getProgressStorage[skinName]+=amount;
            }
            else
            {
                _getProgressStorage.Add(skinName, amount);
            }
        }

        public void RemoveGetProgress(string skinName)
        {
            if (_getProgressStorage.ContainsKey(skinName))
            {
                _getProgressStorage.Remove(skinName);
            }
        }

        public int GetGetProgress(string skinName)
        {
            // Skins with no recorded progress read as 0.
            return _getProgressStorage.ContainsKey(skinName) ? _getProgressStorage[skinName] : 0;
        }

        public bool SkinThereIs(string skinName)
        {
            return _skinsStorage.Contains(skinName);
        }

        public void Save()
        {
            // Only sets the prefs values; this method does not call PlayerPrefs.Save itself.
            PlayerPrefs.SetString(StoragePrefsKey, JsonMapper.ToJson(_skinsStorage));
            PlayerPrefs.SetString(GetProgressStoragePrefsKey, JsonMapper.ToJson(_getProgressStorage));
        }

        public void Load()
        {
            // A missing or empty key leaves the current collection, empty after construction,
            // untouched.
            string s = PlayerPrefs.GetString(StoragePrefsKey, string.Empty);
            if (string.IsNullOrEmpty(s) == false)
            {
                _skinsStorage = JsonMapper.ToObject<List<string>>(s);
            }

            
            string a = PlayerPrefs.GetString(GetProgressStoragePrefsKey, string.Empty);
            if (string.IsNullOrEmpty(a) == false)
            {
                _getProgressStorage = JsonMapper.ToObject<Dictionary<string,int>>(a);
            }
        }
    }
}
