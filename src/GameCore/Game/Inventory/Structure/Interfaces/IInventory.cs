/*
 * Declares a disposable inventory made of four named IInventoryGroup instances, with a total
 * ItemsCount and a method returning item data as one sequence.
 */
using System;
using System.Collections.Generic;

namespace GameCore.Game.Inventory.Structure.Interfaces
{
    public interface IInventory : IDisposable
    {
        int ItemsCount { get; }
        IInventoryGroup Backpack { get; }
        IInventoryGroup Weapons { get; }
        IInventoryGroup Armor { get; }
        IInventoryGroup QuckToolbar { get; }
        IEnumerable<IInventoryItemData> GetAllIInventoryItemData();
    }
}
