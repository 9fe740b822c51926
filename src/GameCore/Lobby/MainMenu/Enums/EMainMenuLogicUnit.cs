/*
 * Lists the logic units that IMainMenu is keyed by.
 */
namespace GameCore.Lobby.MainMenu.Enums
{
    public enum EMainMenuLogicUnit
    {
        ShowWindow, CloseWindow, BattleButtonPressed, SetBattleButtonState,
        BankShowPressed
    }
}
