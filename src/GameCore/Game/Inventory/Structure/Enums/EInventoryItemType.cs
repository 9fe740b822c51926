/*
 * Names item kinds, read as ItemType from both IInventoryItem and IInventoryItemData.
 */
namespace GameCore.Game.Inventory.Structure.Enums
{
    public enum EInventoryItemType
    {
        Weapon, Ammo, AidKit, Armor, 
    }
}
