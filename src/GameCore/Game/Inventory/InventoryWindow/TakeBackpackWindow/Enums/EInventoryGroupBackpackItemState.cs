/*
 * Lists the view states used by ITakeBackpackOperations for take-backpack item views.
 */
namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums
{
    public enum EInventoryGroupBackpackItemState
    {
        Normal, Selected, Disabled, DisabledSelected
    }
}
