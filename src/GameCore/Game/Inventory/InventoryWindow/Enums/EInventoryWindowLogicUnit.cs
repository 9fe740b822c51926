/*
 * Lists the logic units that IInventoryWindow is keyed by, covering view setup, show and hide, and
 * the inventory button state.
 */
namespace GameCore.Game.Inventory.InventoryWindow.Enums
{
    public enum EInventoryWindowLogicUnit
    {
        InitializeView, SetBackpackGroupView, SetWeaponGroupView, UpdateBackbackCapacity,
        Show, Hide,
        ShowInventoryFromView, HideInventoryFromView,
        SetInventoryButtonState,
    }
}
