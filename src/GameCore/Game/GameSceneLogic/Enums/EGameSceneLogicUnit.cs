/*
 * Single logic unit, ExitButtonPress, for the game scene logic.
 */
namespace GameCore.Game.GameSceneLogic.Enums
{
    public enum EGameSceneLogicUnit
    {
        ExitButtonPress
    }
}
