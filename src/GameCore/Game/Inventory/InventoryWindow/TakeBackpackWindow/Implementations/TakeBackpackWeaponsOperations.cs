/*
 * Tracks the take-backpack weapon item views by display state and by item name, and recomputes
 * those states as the player selects or deselects weapons. Each state change goes through
 * SetViewState, which sets the view's state and moves it into the matching state bucket, so a view
 * sits in one bucket at a time. OnChange applies the selection rules from the inventory's free
 * weapon slots and the number of selected views. UpdateViewStates resets Selected and Disabled
 * views to Normal, then disables again the names that are already equipped or that still have
 * DisabledSelected views.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
	public class TakeBackpackWeaponsOperations : ITakeBackpackOperations
	{
		/// <summary>
		/// The outer key is the view state, the inner key is the item name, and each list holds the
		/// views of that name now in that state; the constructor creates all four state maps up
		/// front, so a lookup by state always finds a map.
		/// </summary>
		private readonly IDictionary<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>>
			_weaponsViewsDictionary;

		private readonly IInventory _inventory;

		public TakeBackpackWeaponsOperations(IInventory inventory)
		{
			_inventory = inventory;

			_weaponsViewsDictionary = new Dictionary<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>>
			{
				[EInventoryGroupBackpackItemState.Selected] = new Dictionary<string, IList<TakeBackpackItemView>>(),
				[EInventoryGroupBackpackItemState.Normal] = new Dictionary<string, IList<TakeBackpackItemView>>(),
				[EInventoryGroupBackpackItemState.Disabled] = new Dictionary<string, IList<TakeBackpackItemView>>(),
				[EInventoryGroupBackpackItemState.DisabledSelected] = new Dictionary<string, IList<TakeBackpackItemView>>(),
			};
		}

		public void OnChange(TakeBackpackItemView itemView, bool isSelect)
		{
			// Free weapon slots; this equals maxItemsCount only when the inventory holds no
			// weapons.
			int canAdditionalItemsCount = _inventory.Weapons.MaxItemsCount - _inventory.Weapons.ItemsCount;
			int maxItemsCount = _inventory.Weapons.MaxItemsCount;

			if (isSelect)
			{
				SetViewState(itemView, EInventoryGroupBackpackItemState.Selected);

				// At least one weapon is already held, so a single selection disables every
				// remaining Normal view; for example, max 2 and count 1 leave 1 free slot, and 1 <
				// 2 takes this branch.
				if (canAdditionalItemsCount < maxItemsCount)
				{
					SetStateForDictionary(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
				}
				else if (canAdditionalItemsCount == maxItemsCount)
				{
					// This count is taken after this view moved to Selected, so it includes the
					// current selection.
					int selectedItemsCount = GetViewsCount(EInventoryGroupBackpackItemState.Selected);

					// With max 2 and nothing held, selecting a first "Rifle" disables only the
					// other Normal "Rifle" views; the lookup by name succeeds because adding the
					// view created that name's list in every state map.
					if (selectedItemsCount < maxItemsCount)
					{
						IList<TakeBackpackItemView> normalItems =
							_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal][itemView.Name];

						SetStateForList(normalItems, EInventoryGroupBackpackItemState.Disabled);
					}
					else if (selectedItemsCount == maxItemsCount)
					{
						// The selections now fill every slot, so the remaining Normal views of all
						// names are disabled.
						SetStateForDictionary(EInventoryGroupBackpackItemState.Normal,
							EInventoryGroupBackpackItemState.Disabled);
					}
				}
			}
			else
			{
				// Deselecting first returns the view to Normal, then re-enables names that no
				// longer have a selected view, then disables again the Normal names that match an
				// equipped weapon; this order lets the equipped check override the re-enable.
				SetViewState(itemView, EInventoryGroupBackpackItemState.Normal);

				SetDisabledToNormalDependingOnSelectedViews();
				SetNormalToDisabledDependingOnEquipedWeapons();
			}
		}

		/// <summary>
		/// The view's visual state and its bucket change together, so the dictionary stays in step
		/// with what the view shows.
		/// </summary>
		public void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState)
		{
			itemView.SetState(backpackItemState);
			MoveItemViewToDictionary(backpackItemState, itemView);
		}

		private void SetStateForDictionary(EInventoryGroupBackpackItemState fromState,
			EInventoryGroupBackpackItemState toState)
		{
			// Only the inner lists change here and the inner map's keys do not, so enumerating its
			// Values stays valid.
			foreach (IList<TakeBackpackItemView> viewList in _weaponsViewsDictionary[fromState].Values)
			{
				SetStateForList(viewList, toState);
			}
		}

		public void SetStateForList(IList<TakeBackpackItemView> viewList, EInventoryGroupBackpackItemState state)
		{
			// The loop runs over a copy because SetViewState removes each view from its current
			// list, which may be this very list.
			foreach (TakeBackpackItemView itemView in viewList.ToList())
			{
				SetViewState(itemView, state);
			}
		}

		public void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState)
		{
		}

		private void SetDisabledToNormalDependingOnSelectedViews()
		{
			// A disabled group returns to Normal only when no view of the same name is selected.
			foreach (var disabledViewsKeyValuePair in _weaponsViewsDictionary[EInventoryGroupBackpackItemState.Disabled])
			{
				if (_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Selected][disabledViewsKeyValuePair.Key]
					    .Count == 0)
				{
					SetStateForList(disabledViewsKeyValuePair.Value, EInventoryGroupBackpackItemState.Normal);
				}
			}
		}

		private void SetNormalToDisabledDependingOnEquipedWeapons()
		{
			// These are the item names of weapons now in the inventory; names with no views are
			// skipped by the ContainsKey check.
			var equipedWeaponsData = _inventory.Weapons.GetContainsItems().Select(i => i.Data);

			foreach (IInventoryItemData itemData in equipedWeaponsData)
			{
				if (_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal].ContainsKey(itemData.Name))
				{
					SetStateForList(_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal][itemData.Name],
						EInventoryGroupBackpackItemState.Disabled);
				}
			}
		}

		private void SetNormalToDisableDependingOnDisabledSelectedWeapons()
		{
			foreach (var equipedSelectedWeapons in _weaponsViewsDictionary[
				EInventoryGroupBackpackItemState.DisabledSelected])
			{
				// A name that still has a DisabledSelected view keeps its Normal views disabled.
				if (equipedSelectedWeapons.Value.Count != 0)
				{
					SetStateForList(_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal][equipedSelectedWeapons.Key],
						EInventoryGroupBackpackItemState.Disabled);
				}
			}
		}

		private void MoveItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryViewType,
			TakeBackpackItemView itemView)
		{
			// The view is added to the target state's bucket and removed from every other state's
			// bucket, so afterwards it appears under one state only.
			foreach (KeyValuePair<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>>
				statesAndDictionaries in _weaponsViewsDictionary)
			{
				if (statesAndDictionaries.Key == dictionaryViewType)
				{
					AddItemViewToDictionary(statesAndDictionaries.Key, itemView);
				}
				else
				{
					RemoveContainedElementFromDictionary(statesAndDictionaries.Key, itemView);
				}
			}
		}

		public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName,
			TakeBackpackItemView itemView)
		{
			string itemName = itemView.Name;

			// This creates an empty list for the name in all four state maps, so later lookups by
			// this name in any state find a list.
			foreach (IDictionary<string, IList<TakeBackpackItemView>> viewItemsDictionary in
				_weaponsViewsDictionary.Values)
			{
				if (viewItemsDictionary.ContainsKey(itemName) == false)
				{
					viewItemsDictionary.Add(itemName, new List<TakeBackpackItemView>());
				}
			}

			// The Contains check keeps a view from being listed twice in the same bucket.
			if (_weaponsViewsDictionary[dictionaryName][itemName].Contains(itemView) == false)
			{
				_weaponsViewsDictionary[dictionaryName][itemName].Add(itemView);
			}
		}

		public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
		{
			foreach (KeyValuePair<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>>
				stateAndDictionary in _weaponsViewsDictionary)
			{
				RemoveContainedElementFromDictionary(stateAndDictionary.Key, itemView);
			}
		}

		private void RemoveContainedElementFromDictionary(EInventoryGroupBackpackItemState dictionaryName,
			TakeBackpackItemView itemView)
		{
			// The lookup by itemView.Name expects that name's list to exist in this state map.
			if (_weaponsViewsDictionary[dictionaryName][itemView.Name].Contains(itemView))
			{
				_weaponsViewsDictionary[dictionaryName][itemView.Name].Remove(itemView);
			}
		}

		private int GetViewsCount(EInventoryGroupBackpackItemState state)
		{
			int viewsCount = 0;

			// This sums the views across all names in one state and returns 0 when the state has
			// none.
			foreach (IList<TakeBackpackItemView> viewsList in _weaponsViewsDictionary[state].Values)
			{
				viewsCount += viewsList.Count;
			}

			return viewsCount;
		}

		public void UpdateViewStates()
		{
			// The previous selection and disabling are cleared before the equipped and
			// DisabledSelected rules are applied again; DisabledSelected views themselves are left
			// as they are.
			SetStateForDictionary(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);

			SetStateForDictionary(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Normal);

			SetNormalToDisabledDependingOnEquipedWeapons();
			SetNormalToDisableDependingOnDisabledSelectedWeapons();
		}


		public int GetCountOfState(EInventoryGroupBackpackItemState state)
		{
			return GetViewsCount(state);
		}

		public void Clear()
		{
			// This removes every name and view from each state map but keeps the four state keys,
			// so lookups by state stay valid.
			foreach (var weaponsViewKeyValuePair in _weaponsViewsDictionary)
			{
				weaponsViewKeyValuePair.Value.Clear();
			}
		}
	}
}
