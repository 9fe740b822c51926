/*
 * Holds one logic unit, GetSpawnPoints, for landing area spawn points.
 */
namespace GameCore.Game.SpawnPoints.Enums
{
    public enum ESpawnPointProviderLandingAreaLogicUnit
    {
        GetSpawnPoints
    }
}
