/*
 * Names the four kinds of inventory group, exposed by IInventoryGroup as GroupType.
 */
namespace GameCore.Game.Inventory.Structure.Enums
{
    public enum EInventoryGroupType
    {
        Backpack, Weapons, Armory, QuickToolbar
    }
}
