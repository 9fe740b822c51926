/*
 * Keeps the ammo item views of the take-backpack window sorted into one list per state, and limits
 * how many can be selected to the number of free slots in the inventory backpack. OnChange is the
 * entry point for a toggle. It calls SetViewState, which first sets the view's own state and then
 * moves the view into the matching list, taking it out of every other list. Once the Selected list
 * reaches the free-slot count, every Normal view is set to Disabled. Any deselect sets all
 * Disabled views back to Normal.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
    public class TakeBackpackAmmoOperations : ITakeBackpackOperations
    {
        private readonly IInventory _inventory;
        private readonly IDictionary<IInventoryItemData, TakeBackpackItemView> _dataDictionary;
        /// <summary>
        /// All four state keys are created in the constructor, so indexing this dictionary by any
        /// of those four states finds a list.
        /// </summary>
        private readonly IDictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>> _ammoViewsDictionary;
        
        public TakeBackpackAmmoOperations(IInventory inventory, IDictionary<IInventoryItemData, TakeBackpackItemView> dataDictionary)
        {
            _inventory = inventory;
            _dataDictionary = dataDictionary;
            _ammoViewsDictionary = new Dictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>>
            {
                [EInventoryGroupBackpackItemState.Selected] =new List<TakeBackpackItemView>(),
                [EInventoryGroupBackpackItemState.Normal] = new List<TakeBackpackItemView>(),
                [EInventoryGroupBackpackItemState.Disabled] = new List<TakeBackpackItemView>(),
                [EInventoryGroupBackpackItemState.DisabledSelected] = new List<TakeBackpackItemView>()
            };
        }
        
        public void OnChange(TakeBackpackItemView itemView, bool isSelect)
        {
            // Free backpack slots: for example, a MaxItemsCount of 10 with an ItemsCount of 8
            // gives 2.
            var maxPossibleSelectCount = _inventory.Backpack.MaxItemsCount - _inventory.Backpack.ItemsCount;

            if (isSelect)
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Selected);
                
                var countOfSelectedViews = _ammoViewsDictionary[EInventoryGroupBackpackItemState.Selected].Count;
                
                // The test uses equality, so with 2 free slots it is the second selection that
                // sets every Normal view to Disabled.
                if (countOfSelectedViews == maxPossibleSelectCount)
                {
                    SetStateForList(EInventoryGroupBackpackItemState.Normal,  EInventoryGroupBackpackItemState.Disabled);
                }
            }
            else
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Normal);
                
                // Deselecting frees a slot, so every Disabled view becomes Normal again;
                // DisabledSelected views are not touched.
                SetStateForList(EInventoryGroupBackpackItemState.Disabled,  EInventoryGroupBackpackItemState.Normal);
            }
        }
        
        /// <summary>
        /// Afterwards the view belongs only to the list for its new state, so GetCountOfState
        /// matches what the views show.
        /// </summary>
        public void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState)
        {
            itemView.SetState(backpackItemState);
            
            MoveItemViewInBackpackDictionary(backpackItemState, itemView);
        }

        public void SetStateForList(EInventoryGroupBackpackItemState fromState,
            EInventoryGroupBackpackItemState toState)
        {
            // The list is copied first because SetViewState removes each view from the fromState
            // list, and changing a List while enumerating it throws.
            foreach (var itemView in _ammoViewsDictionary[fromState].ToList())
            {
                SetViewState(itemView, toState);
            }
        }
        /// <summary>
        /// Unlike SetViewState, this neither changes the view's state nor removes it from other
        /// lists.
        /// </summary>
        public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView)
        {
            _ammoViewsDictionary[dictionaryName].Add(itemView);
        }

        /// <summary>
        /// The view's own displayed state is left unchanged; only the lists stop counting it.
        /// </summary>
        public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
        {
            foreach (var itemViewsList in _ammoViewsDictionary.Values)
            {
                if (itemViewsList.Contains(itemView))
                {
                    itemViewsList.Remove(itemView);
                }
            }
        }

        /// <summary>
        /// A view is added to the target list only if it is missing, which prevents duplicates; it
        /// is removed from every other list.
        /// </summary>
        private void MoveItemViewInBackpackDictionary(EInventoryGroupBackpackItemState listViewType,
            TakeBackpackItemView itemView)
        {
            foreach (var dictionaryItem in _ammoViewsDictionary )
            {
                if (dictionaryItem.Key == listViewType)
                {
                    if (!dictionaryItem.Value.Contains(itemView))
                    {
                        dictionaryItem.Value.Add(itemView);
                    }
                }
                else
                {
                    if (dictionaryItem.Value.Contains(itemView))
                    {
                        dictionaryItem.Value.Remove(itemView);
                    }
                }
            }
        }

        /// <summary>
        /// Disabled and Selected views all become Normal, while DisabledSelected views keep their
        /// state.
        /// </summary>
        public void UpdateViewStates()
        {
            SetStateForList(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
            SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Normal);
        }

        /// <summary>
        /// OnChange compares the Selected count from this list with the number of free backpack
        /// slots.
        /// </summary>
        public int GetCountOfState(EInventoryGroupBackpackItemState state)
        {
            return _ammoViewsDictionary[state].Count;
        }

        /// <summary>
        /// This empties every list but leaves each view's displayed state as it was.
        /// </summary>
        public void Clear()
        {
            foreach (var itemList in _ammoViewsDictionary.Values)
            {
                itemList.Clear();
            }
        }
    }
}
