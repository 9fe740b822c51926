/*
 * Lists the logic units that ITakeBackpackWindowController is keyed by, including button presses
 * and item view state updates.
 */
namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums
{
    public enum ETakeBackpackWindowLogicUnit
    {
        InitializeView, Add, Remove, Update,
        Show, Hide,
        SetItemViewState, TakeButtonPress, CloseButtonPress, OnChangeItemViewState,
        GetItemsViews, UpdateItemViewsStates
    }
}
