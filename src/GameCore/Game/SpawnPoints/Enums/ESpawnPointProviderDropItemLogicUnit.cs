/*
 * Holds one logic unit, GetSpawnPoints, for drop item spawn points.
 */
namespace GameCore.Game.SpawnPoints.Enums
{
    public enum ESpawnPointProviderDropItemLogicUnit
    {
        GetSpawnPoints
    }
}
