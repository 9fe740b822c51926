/*
 * Lists the logic units that ITabMenuController is keyed by.
 */
namespace GameCore.Game.TabMenu.Enums
{
    public enum ETabMenuLogicUnit
    {
        OpenTab, OnChangeTab
    }
}
