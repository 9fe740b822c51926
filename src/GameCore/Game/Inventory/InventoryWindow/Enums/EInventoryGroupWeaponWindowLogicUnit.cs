/*
 * Lists the logic units that IInventoryGroupWeaponWindowLogic is keyed by.
 */
namespace GameCore.Game.Inventory.InventoryWindow.Enums
{
    public enum EInventoryGroupWeaponWindowLogicUnit
    {
        InitializeView, SetWeapons, RemoveWeaponFromView
    }
}
