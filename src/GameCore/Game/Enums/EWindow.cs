/*
 * Game window kinds under the type name EGameWindowType; NothingWindow is one member but not the
 * zero value.
 */
namespace GameCore.Game.Enums
{
    public enum EGameWindowType
    {
        PlayersTableWindow,
        InventoryWindow,
        BattleResultsWindow,
        TakeBackpackWindow,
        SettingsGeneral,
        SettingsControls,
        NothingWindow,
        FullScreenMap
    }
}
