/*
 * Single logic unit, ShowInfoRow, for the game events info display.
 */
namespace GameCore.Game.GameEventsInfo.Enums
{
    public enum EGameEventsInfoLogicUnit
    {
        ShowInfoRow
    }
}
