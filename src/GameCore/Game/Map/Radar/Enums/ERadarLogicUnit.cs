/*
 * Lists the logic units that IRadar is keyed by.
 */
namespace GameCore.Game.Map.Radar.Enums
{
    public enum ERadarLogicUnit
    {
        Add, HidePoint, OnClickRadar,
        SetDeathArea, SetDeathAreaEnable, SetMapSize,
        SetPointPosition, SetRadarPosition
    }
}
