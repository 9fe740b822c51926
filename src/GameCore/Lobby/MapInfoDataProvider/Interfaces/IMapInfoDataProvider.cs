/*
 * Map info read from an asset path, then queried as all map keys, all entries, or one entry by map
 * type.
 */
using System.Collections.Generic;
using GameCore.Game.Enums;
using GameCore.Lobby.MapInfoDataProvider.Data;

namespace GameCore.Lobby.MapInfoDataProvider.Interfaces
{
    public interface IMapInfoDataProvider
    {
        void LoadData(string mapInfoAssetPath);
        IEnumerable<EMapType> GetAllMapsKeys();
        IEnumerable<MapInfoData> GetAllMapsInfo();
        MapInfoData GetMapInfo(EMapType mapKey);
    }
}
