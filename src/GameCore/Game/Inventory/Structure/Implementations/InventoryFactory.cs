/*
 * Builds a new empty inventory and passes each of its four groups a fixed maximum item count.
 * Every call creates fresh groups, so separate inventories share no group objects.
 */
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Inventory.Structure.Implementations
{
    /// <summary>
    /// Inventory factory.
    /// </summary>
    public class InventoryFactory : IInventoryFactory
    {
        /// <summary>
        /// Group limits: 30 for the backpack, 2 for weapons, 5 for the quick toolbar and 2 for
        /// armor, 39 in all.
        /// </summary>
        private const int MaxBackpackItemsCount = 30;
        private const int MaxWeaponsItemsCount = 2;
        private const int MaxQuickToolbarItemsCount = 5;
        private const int MaxArmoryItemsCount = 2;

        /// <inheritdoc/>
        public IInventory CreateEmptyInventory()
        {
            var backpack = new InventoryGroup(EInventoryGroupType.Backpack, MaxBackpackItemsCount);
            var weapons = new InventoryGroup(EInventoryGroupType.Weapons, MaxWeaponsItemsCount);
            var quickToolbar = new InventoryGroup(EInventoryGroupType.QuickToolbar, MaxQuickToolbarItemsCount);
            var armor = new InventoryGroup(EInventoryGroupType.Armory, MaxArmoryItemsCount);
            // The arguments follow the constructor's order, which puts the quick toolbar before
            // the armor.
            var inventory = new Inventory(backpack, weapons, quickToolbar, armor);

            return inventory;
        }
    }
}
