/*
 * Holds the four item groups of one inventory and answers questions across all of them. ItemsCount
 * sums the group counts. Data listing joins each group's item data in the order backpack, weapons,
 * armor, quick toolbar. Dispose passes disposal on to each group that is not null.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Characters;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using System.Linq;

namespace GameCore.Game.Inventory.Structure.Implementations
{
    /// <summary>
    /// Inventory class. Contain inventory groups.
    /// </summary>
    public class Inventory : IInventory
    {
        /// <summary>
        /// Constructor. Create new instance.
        /// </summary>
        /// <param name="backpack">Backpack group</param>
        /// <param name="weapons">Weapons group</param>
        /// <param name="quckToolbar">Quick bar group</param>
        /// <param name="armor">Armor group</param>
        public Inventory(IInventoryGroup backpack, 
            IInventoryGroup weapons, IInventoryGroup quckToolbar, IInventoryGroup armor)
        {
            // The constructor takes the quick toolbar before the armor, unlike the property order,
            // so callers must pass the groups in parameter order.
            Backpack = backpack;
            Weapons = weapons;
            QuckToolbar = quckToolbar;
            Armor = armor;
        }

        /// <inheritdoc/>
        public IInventoryGroup Backpack { get; }

        /// <inheritdoc/>
        public IInventoryGroup Weapons { get; }

        /// <inheritdoc/>
        public IInventoryGroup Armor { get; }

        /// <inheritdoc/>
        public IInventoryGroup QuckToolbar { get; }

        /// <inheritdoc/>
        public int ItemsCount => Backpack.ItemsCount + Weapons.ItemsCount + Armor.ItemsCount + QuckToolbar.ItemsCount;
       
        /// <inheritdoc/>
        public IEnumerable<IInventoryItemData> GetAllIInventoryItemData()
        {
            // A new list is built on each call, so changing the returned list does not change the
            // groups.
            var result = new List<IInventoryItemData>();

            result.AddRange(Backpack.GetContainsItems().Select(i => i.Data));
            result.AddRange(Weapons.GetContainsItems().Select(i => i.Data));
            result.AddRange(Armor.GetContainsItems().Select(i => i.Data));
            result.AddRange(QuckToolbar.GetContainsItems().Select(i => i.Data));

            return result;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Groups that are null are skipped rather than throwing.
            Backpack?.Dispose();
            Weapons?.Dispose();
            Armor?.Dispose();
            QuckToolbar?.Dispose();
        }
    }
}
