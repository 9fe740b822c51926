/*
 * Holds one logic unit, GetSpawnPoints, for player spawn points.
 */
namespace GameCore.Game.SpawnPoints.Enums
{
    public enum ESpawnPointProviderPlayerLogicUnit
    {
        GetSpawnPoints
    }
}
