/*
 * Binder keys for the map selector: arrow presses, map info and icon.
 */
namespace GameCore.Lobby.MapSelector.Enums
{
    public enum EMapSelectorLogicUnit
    {
        LeftButtonPress, RightButtonPress, ShowMapInfo, SetMapIcon
    }
}
