/*
 * Holds the single logic unit that ISpawnPointProviderAirplane is keyed by.
 */
namespace GameCore.Game.SpawnPoints.Enums
{
    public enum ESpawnPointProviderAirplaneLogicUnit
    {
        GetSpawnPoints
    }
}
