/*
 * Lists the logic units that IPlayersTableController is keyed by.
 */
namespace GameCore.Game.PlayersTable.Enums
{
    public enum EPlayersTableLogicUnit
    {
        Show, AddInfo, Hide, OpenButtonPressed, CloseButtonPressed, SetNumberOfPlayers
    }
}
