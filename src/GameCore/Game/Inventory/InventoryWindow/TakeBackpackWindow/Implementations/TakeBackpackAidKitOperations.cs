/*
 * Tracks the aid kit views of the take-backpack window in four lists keyed by view state, and
 * limits how many can be selected to the backpack's free slots. SetViewState changes a view's
 * visual state and moves it between lists together, so that the view's list reflects its state.
 * When a selection brings the selected count up to the number of free slots, all Normal views
 * become Disabled. Any deselection turns every Disabled view back to Normal.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
    public class TakeBackpackAidKitOperations : ITakeBackpackOperations
    {
        private readonly IInventory _inventory;
        /// <summary>
        /// Each view belongs in at most one list, the one for its current state. All four keys are
        /// created up front, so indexing by any of these states never misses.
        /// </summary>
        private readonly IDictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>> _aidKitViewsDictionary;
    
        public TakeBackpackAidKitOperations(IInventory inventory)
        {
            _inventory = inventory;
            _aidKitViewsDictionary = new Dictionary<EInventoryGroupBackpackItemState, 
                IList<TakeBackpackItemView>>
            {
                [EInventoryGroupBackpackItemState.Selected] = new List<TakeBackpackItemView>(),
                [EInventoryGroupBackpackItemState.Normal] = new List<TakeBackpackItemView>(),
                [EInventoryGroupBackpackItemState.Disabled] = new List<TakeBackpackItemView>(),
                [EInventoryGroupBackpackItemState.DisabledSelected] = new List<TakeBackpackItemView>()
            };
        }

        /// <summary>
        /// Free slots are read on every call. Example: Backpack MaxItemsCount 5 and ItemsCount 3
        /// give 2 free; selecting the second view makes the selected count 2, so all remaining
        /// Normal views are disabled.
        /// </summary>
        public void OnChange(TakeBackpackItemView itemView, bool isSelect)
        {
            int emptySlotBackpackCount = _inventory.Backpack.MaxItemsCount - _inventory.Backpack.ItemsCount;
        
            if (isSelect)
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Selected);

                int selectedCount = _aidKitViewsDictionary[EInventoryGroupBackpackItemState.Selected].Count;

                if (selectedCount == emptySlotBackpackCount)
                {
                    SetStateForList(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled); 
                }
                
            }
            else
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Normal);
                SetStateForList(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
            }
        }
        
        public void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState)
        {
            itemView.SetState(backpackItemState); 
            MoveItemViewInBackpackDictionary(backpackItemState, itemView);
        }

        /// <summary>
        /// Iterates a ToList copy because SetViewState removes each view from the very list being
        /// walked, which would break enumeration of a List&lt;T&gt;.
        /// </summary>
        public void SetStateForList(EInventoryGroupBackpackItemState fromState, 
            EInventoryGroupBackpackItemState toState)
        {
            foreach (TakeBackpackItemView itemView in _aidKitViewsDictionary[fromState].ToList())
            {
                SetViewState(itemView, toState);
            }
        }

        /// <summary>
        /// Adds straight to one list without checking membership in it or in the others, unlike
        /// SetViewState.
        /// </summary>
        public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView)
        {
            _aidKitViewsDictionary[dictionaryName].Add(itemView);
        }
        
        public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
        {
            foreach (IList<TakeBackpackItemView> itemViews in _aidKitViewsDictionary.Values)
            {
                if (itemViews.Contains(itemView))
                {
                    itemViews.Remove(itemView);
                }
            }
        }

        /// <summary>
        /// Adds the view to the target list if it is absent and removes it from every other list.
        /// </summary>
        private void MoveItemViewInBackpackDictionary(EInventoryGroupBackpackItemState listViewType,
            TakeBackpackItemView itemView)
        {
            foreach (KeyValuePair<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>> viewCategoryPair in _aidKitViewsDictionary)
            {
                if (viewCategoryPair.Key == listViewType)
                {
                    if (!viewCategoryPair.Value.Contains(itemView))
                    {
                        viewCategoryPair.Value.Add(itemView);
                    }
                    continue;
                }

                if (viewCategoryPair.Value.Contains(itemView))
                {
                    viewCategoryPair.Value.Remove(itemView);
                }
            }
        }

        /// <summary>
        /// Resets Disabled and Selected views to Normal. DisabledSelected views keep their state.
        /// </summary>
        public void UpdateViewStates()
        {
            SetStateForList(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
            SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Normal);
        }

        public int GetCountOfState(EInventoryGroupBackpackItemState state)
        {
            return _aidKitViewsDictionary[state].Count;
        }

        public void Clear()
        {
            // Empties every list but keeps all four keys, so later lookups by state still succeed.
            foreach (IList<TakeBackpackItemView> viewCategoryPair in _aidKitViewsDictionary.Values)
            {
                viewCategoryPair.Clear();
            }
        }
    }
}
