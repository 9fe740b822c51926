/*
 * Lists the logic units ISpawnPointProviderWalkingCamera is keyed by.
 */
namespace GameCore.Game.SpawnPoints.Enums
{
    public enum ESpawnPointProviderWalkingCameraLogicUnit
    {
        GetSpawnPoints, GetSpawnPointsFromView
    }
}
