/*
 * Declares bookkeeping for take-backpack item views grouped by EInventoryGroupBackpackItemState.
 * Views are added under a state, set one at a time or moved from one whole state to another,
 * removed from every state, counted per state, and cleared.
 */
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views;

namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces
{
    public interface ITakeBackpackOperations
    {
        void OnChange(TakeBackpackItemView itemView, bool isSelect);
        void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState);
        void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState);
        void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView);
        /// <summary>
        /// Takes only the view, so callers need not know which state currently holds it.
        /// </summary>
        void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView);
        void UpdateViewStates();
        int GetCountOfState(EInventoryGroupBackpackItemState state);
        void Clear();
    }
}
