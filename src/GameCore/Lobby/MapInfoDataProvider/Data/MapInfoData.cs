/*
 * Holds one map's entry as read from the JSON list. Its Key must be an EMapType name, and the
 * other fields are plain settable properties.
 */
using GameCore.Game.Enums;

namespace GameCore.Lobby.MapInfoDataProvider.Data
{
    public class MapInfoData
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string IconName { get; set; }
        public string SkyboxName { get; set; }
        public bool Enabled { get; set; }
    }
}
