/*
 * Lists the logic units that ILobbyWindowsController is keyed by.
 */
namespace GameCore.Lobby.LobbyWindows.Enums
{
    public enum ELobbyWindowsLogicUnit
    {
        SelectButtonPressed, SelectButton, CommingSoonPressed,
        Open, Close
    }
}
