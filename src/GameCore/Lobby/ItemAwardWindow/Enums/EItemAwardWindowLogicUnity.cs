/*
 * Lists the logic units that IItemAwardWindowController is keyed by.
 */
namespace GameCore.Lobby.ItemAwardWindow.Enums
{
    public enum EItemAwardWindowLogicUnity
    {
        ButtonSelectPress, ButtonClosePress, Show, Close
    }
}
