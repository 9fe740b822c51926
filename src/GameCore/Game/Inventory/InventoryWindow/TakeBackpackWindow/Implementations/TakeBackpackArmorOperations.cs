/*
 * Armor variant of the take-backpack operations in which every member does nothing. State changes
 * and list updates are ignored, and GetCountOfState reports 0 for every state.
 */
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
    public class TakeBackpackArmorOperations : ITakeBackpackOperations
    {
        private readonly IInventory _inventory;

        public TakeBackpackArmorOperations(IInventory inventory)
        {
            _inventory = inventory;
        }

        /// <summary>
        /// A toggle changes no view state here, so armor selections are never capped by free
        /// backpack slots.
        /// </summary>
        public void OnChange(TakeBackpackItemView itemView, bool isSelect)
        {
            return;
        }

        public void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState)
        {
            return;
        }

        public void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState)
        {
            return;
        }

        public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName,
            TakeBackpackItemView itemView)
        {
            return;
        }

        public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
        {
            return;
        }

        public void UpdateViewStates()
        {
            return;
        }

        public int GetCountOfState(EInventoryGroupBackpackItemState state)
        {
            // The result is 0 whatever state is asked for, so callers always see an empty count.
            return 0;
        }
        public void Clear()
        {
            return;
        }
    }
}
