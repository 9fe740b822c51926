/*
 * Binder keys to show or close a window and report ShotButtonPress.
 */
namespace GameCore.Game.BattleResults.Enums
{
    public enum EBattleResultsPersonLogicUnit
    {
        Show,
        Close,
        ShotButtonPress
    }
}
