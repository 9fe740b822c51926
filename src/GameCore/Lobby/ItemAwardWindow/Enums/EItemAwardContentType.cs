/*
 * Names the two award content kinds, Currency and Skin.
 */
namespace GameCore.Lobby.ItemAwardWindow.Enums
{
    public enum EItemAwardContentType
    {
        Currency, Skin
    }
}
