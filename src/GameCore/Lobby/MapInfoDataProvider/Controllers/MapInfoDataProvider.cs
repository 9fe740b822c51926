/*
 * Loads map descriptions from a JSON TextAsset into a dictionary keyed by map type, and answers
 * key, list and single-map queries from it. LoadData must be called first. GetAllMapsKeys and
 * GetMapInfo throw if it has not been called. Each call to LoadData replaces the whole dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Enums;
using GameCore.Lobby.MapInfoDataProvider.Data;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using General.ResourceProviders.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Lobby.MapInfoDataProvider.Controllers
{
    public class MapInfoDataProvider : IMapInfoDataProvider
    {
        private readonly IResourceProvider _resourceProvider;

        private IDictionary<EMapType, MapInfoData> _mapInfoDataStorage;
        
        public MapInfoDataProvider(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }
        
        public void LoadData(string mapInfoAssetPath)
        {
            var asset = _resourceProvider.LoadAsset<TextAsset>(mapInfoAssetPath);
            
            if (asset == null) throw new Exception($"Error. MapInfoData in assetPath: {mapInfoAssetPath} - not found!");

            // The JSON must be an array of objects whose fields match the MapInfoData properties.
            var allMapInfo = JsonMapper.ToObject<List<MapInfoData>>(asset.text);
            
            // Enum.Parse is case-sensitive here and throws on a Key that names no map type. Two
            // entries with the same Key make ToDictionary throw.
            _mapInfoDataStorage = allMapInfo.ToDictionary(k => (EMapType) Enum.Parse(typeof(EMapType), k.Key), v => v);

        }

        public IEnumerable<EMapType> GetAllMapsKeys()
        {
            if (_mapInfoDataStorage == null) throw new Exception("Error. LoadData() not called. Collection is empty.");
            
            // Returns the key view of the dictionary loaded now. A later LoadData builds a new
            // dictionary, and an earlier returned view keeps the old contents.
            return _mapInfoDataStorage.Keys;
        }

        public IEnumerable<MapInfoData> GetAllMapsInfo()
        {
            return _mapInfoDataStorage.Values;
        }

        public MapInfoData GetMapInfo(EMapType mapKey)
        {
            if (_mapInfoDataStorage == null) throw new Exception("Error. LoadData() not called. Collection is empty.");

            if (!_mapInfoDataStorage.ContainsKey(mapKey))
            {
                throw new Exception($"Error. Null reference to MapInfoData. {mapKey} - not found.");
            }

            return _mapInfoDataStorage[mapKey];
        }
    }
}
