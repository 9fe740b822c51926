/*
 * Lists the logic units that IInventoryGroupWindowLogic is keyed by.
 */
namespace GameCore.Game.Inventory.InventoryWindow.Enums
{
    public enum EInventoryGroupWindowLogicUnit
    {
        InitializeView, Add, Remove, ThrowItemFromView, Update,
        ResetViewState
    }
}
