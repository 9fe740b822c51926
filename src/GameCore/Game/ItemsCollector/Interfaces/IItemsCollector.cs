/*
 * Declares an updatable, disposable collector handed the drop items in an area. It raises
 * OnAutoTakeItem with an item's data and OnEndTakeItems with no argument.
 */
using GameCore.Game.DropItems.Items.Interfaces;
using System;
using System.Collections.Generic;
using General.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.ItemsCollector.Interfaces
{
    public interface IItemsCollector : IDisposable, IUpdatable
    {
        event Action<IInventoryItemData> OnAutoTakeItem;
        event Action OnEndTakeItems;

        void CollectItemsInArea(IEnumerable<IDropItem> dropItemsInArea);
    }
}
