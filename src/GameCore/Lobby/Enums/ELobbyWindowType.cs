/*
 * Lists the lobby window kinds that ILobbyWindowsController selects from, including shops, award,
 * purchase-in-progress and four settings windows.
 */
namespace GameCore.Lobby.Enums
{
    public enum ELobbyWindowType
    {
        MainMenu, SearchGame, RoomCreatorWindow, RoomSelectorWindow,
        ShopBank, ShopSkins, General, SelectMode, PurchaseInProgress,
        ItemAwardWindow, SettingsGeneral, SettingsServer, SettingsLanguage,
        SettingsControlls
    }
}
