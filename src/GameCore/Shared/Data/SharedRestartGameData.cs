/*
 * Read-only pair of map key and game mode, set only through the constructor.
 */
using GameCore.Game.Enums;

namespace GameCore.Shared.Data
{
    public class SharedRestartGameData
    {
        public SharedRestartGameData(string mapKey, EGameMode gameMode)
        {
            MapKey = mapKey;
            GameMode = gameMode;
        }


        public string MapKey { get; }


        public EGameMode GameMode { get; }
    }
}
