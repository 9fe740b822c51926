/*
 * Lists the logic units ISpawnPointProviderPolygon is keyed by: GetPoints and one send-from-view
 * unit per point kind.
 */
namespace GameCore.Game.SpawnPoints.Enums
{
    public enum ESpawnPointProviderPolygonLogicUnit
    {
        GetPoints,
        SendPlayerPointFromView,
        SendDropItemsPointsFromView,
        SendAreaPointsFromView,
        SendStandPointsFromView,
        SendWayGroupsPointsFromView
    }
}
