/*
 * Builds a list of enabled maps and lets the view cycle through it with left and right presses,
 * wrapping around at both ends. BinderInitialize wires the button events. Initialization then
 * loads keys and info from the map data provider and shows the first entry. Each shown entry sends
 * its info and a loaded icon sprite back through the binder and records its key, which
 * GetCurrentMapKey returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Enums;
using GameCore.Lobby.MapInfoDataProvider.Data;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using GameCore.Lobby.MapSelector.Enums;
using GameCore.Lobby.MapSelector.Interfaces;
using General.ResourceProviders.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.MapSelector.Controllers
{
    public class MapSelectorController : IMapSelector, ILogic<EMapSelectorLogicUnit>
    {
        /// <summary>
        /// Prefix joined to each map's IconName to form the path passed to the resource provider.
        /// </summary>
        public const string IconsPath = "MapIcons/";
        
        private readonly IMapInfoDataProvider _mapInfoDataProvider;
        private readonly IResourceProvider _resourceProvider;
        
        private IBinder<EMapSelectorLogicUnit> _binder;
        
        /// <summary>
        /// Every key from the provider, including keys of disabled maps.
        /// </summary>
        private IList<EMapType> _mapsKeyStorage;
        /// <summary>
        /// Only enabled maps, in provider key order; _listIndexer is an index into this list.
        /// </summary>
        private IList<MapInfoData> _mapsInfoStorage;

        /// <summary>
        /// Position in _mapsInfoStorage of the map currently on screen.
        /// </summary>
        private int _listIndexer;

        private EMapType _currentMapKey;

        public MapSelectorController(IMapInfoDataProvider mapInfoDataProvider, IResourceProvider resourceProvider)
        {
            _mapInfoDataProvider = mapInfoDataProvider;
            _resourceProvider = resourceProvider;
        }

        public void BinderInitialize(IBinder<EMapSelectorLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerObject(EMapSelectorLogicUnit.LeftButtonPress, ShowPreviousMapInfo);
            _binder.AddListenerObject(EMapSelectorLogicUnit.RightButtonPress, ShowNextMapInfo);
        }

        public void Initialization()
        {
            _mapsKeyStorage = _mapInfoDataProvider.GetAllMapsKeys().ToList();
            _mapsInfoStorage = new List<MapInfoData>();

            foreach (EMapType key in _mapsKeyStorage)
            {
                MapInfoData mapInfoData = _mapInfoDataProvider.GetMapInfo(key);

                // Disabled maps are dropped here, so cycling never shows them.
                if (mapInfoData.Enabled)
                {
                    _mapsInfoStorage.Add(mapInfoData);
                }
            }

            _listIndexer = 0;
            ShowMapInfo(_listIndexer);
        }

        private void ShowPreviousMapInfo(object someObject)
        {
            _listIndexer--;
            
            if (_mapsInfoStorage.Count == 0)
            {
                return;
            }
            
            // Wraps to the last entry when stepping below zero; with three maps, index 0 becomes
            // -1 and then 2.
            if (_listIndexer < 0 || _listIndexer > _mapsInfoStorage.Count - 1)
            {
                _listIndexer = _mapsInfoStorage.Count - 1;
            }
            
            ShowMapInfo(_listIndexer);
        }

        private void ShowNextMapInfo(object someObject)
        {
            _listIndexer++;
            
            if (_mapsInfoStorage.Count == 0)
            {
                return;
            }

            // Wraps past the end to the first entry; with three maps, index 2 becomes 3 and then
            // 0.
            if (_listIndexer < 0 || _listIndexer > _mapsInfoStorage.Count - 1)
            {
                _listIndexer = 0;
            }
            
            ShowMapInfo(_listIndexer);
        }

        private void ShowMapInfo(int listIndexer)
        {
            MapInfoData mapInfoData = _mapsInfoStorage[listIndexer];
            Sprite mapSprite = _resourceProvider.LoadAsset<Sprite>(IconsPath + mapInfoData.IconName);

            // Key is held as a string and must name an EMapType member, because Enum.Parse throws
            // otherwise.
            _currentMapKey = (EMapType) Enum.Parse(typeof(EMapType), mapInfoData.Key);
            // Info and icon go to the view as two separate events, info first.
            _binder.InvokeEvent(EMapSelectorLogicUnit.ShowMapInfo, mapInfoData);
            _binder.InvokeEvent(EMapSelectorLogicUnit.SetMapIcon, mapSprite);
        }

        /// <summary>
        /// Returns the key of the last shown map, or the enum default before any map has been
        /// shown.
        /// </summary>
        public EMapType GetCurrentMapKey()
        {
            return _currentMapKey;
        }
    }
}
