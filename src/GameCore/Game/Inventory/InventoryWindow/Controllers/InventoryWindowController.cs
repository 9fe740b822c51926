/*
 * Coordinates the inventory window. It creates the backpack and weapon group logics, binds them to
 * views handed over by the view layer, and subscribes to the inventory's add and remove events so
 * both groups stay in step. Throw requests come up from a group, the item is popped from the
 * inventory, and then it is passed to the callback set by SetOnThrowCallback. Show and hide
 * requests from the view go to the window state machine, while Show and Close drive the view
 * directly. The group views are read when Initialize binds the groups, so the Set...GroupView
 * events need to arrive before then, and Dispose undoes the four subscriptions made in Initialize.
 */
using System;
using System.Linq;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Enums;
using General.WindowFSM.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.InventoryWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Pool.Interfaces;
using MVC;
using MVC.Interfaces;

namespace GameCore.Game.Inventory.InventoryWindow.Controllers
{
	public class InventoryWindowController : IInventoryWindow
	{
		private readonly IPoolWrapper _poolWrapper;
		private readonly IWindowFSM<EGameWindowType> _windowFsm;
		
		private IInventory _inventory;

		private IInventoryGroupWindowLogic _backpackGroupWindow;
		private IInventoryGroupWeaponWindowLogic _weaponGroupWindow;
		private IInventoryGroupWindowLogic _armourGroupWindow;
		
		private IView<EInventoryGroupWindowLogicUnit> _backpackView;
		private IView<EInventoryGroupWeaponWindowLogicUnit> _weaponView;

		private Action<IInventoryItemData> _onThrow;

		private IBinder<EInventoryWindowLogicUnit> _binder;

		public InventoryWindowController(
			IPoolWrapper poolWrapper,
			IWindowFSM<EGameWindowType> windowFsm)
		{
			_poolWrapper = poolWrapper;
			_windowFsm = windowFsm;
		}

		public void BinderInitialize(IBinder<EInventoryWindowLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EInventoryWindowLogicUnit.SetBackpackGroupView, SetBackpackGroupView);
			_binder.AddListenerObject(EInventoryWindowLogicUnit.SetWeaponGroupView, SetWeaponGroupView);
			// The view's buttons do not open or close the window themselves; they advance the
			// window state machine to InventoryWindow or NothingWindow.
			_binder.AddListenerObject(EInventoryWindowLogicUnit.ShowInventoryFromView, _ => _windowFsm.Advance(EGameWindowType.InventoryWindow));
			_binder.AddListenerObject(EInventoryWindowLogicUnit.HideInventoryFromView, _ => _windowFsm.Advance(EGameWindowType.NothingWindow));
		}
		
		public void Initialize(IInventory inventory)
		{
			_inventory = inventory;
			_binder.InvokeEvent(EInventoryWindowLogicUnit.InitializeView);
			
			_backpackGroupWindow = new InventoryGroupWindowLogic(_poolWrapper);
			_weaponGroupWindow = new InventoryGroupWeaponWindowLogic();
			// Each of these handlers is removed again in Dispose.
			_inventory.Backpack.OnAddItem += OnAddItemBackpack;
			_inventory.Backpack.OnRemoveItem += OnRemoveItemBackpack;
			_inventory.Weapons.OnAddItem += OnAddItemWeapon;
			_inventory.Weapons.OnRemoveItem += OnRemoveItemWeapon;
			
			// _backpackView and _weaponView come from the SetBackpackGroupView and
			// SetWeaponGroupView listeners registered in BinderInitialize.
			_backpackGroupWindow.Bind(_backpackView);
			_weaponGroupWindow.Bind(_weaponView);
			_backpackGroupWindow.Initialize();
			_weaponGroupWindow.Initialize(inventory);

			_weaponGroupWindow.SetOnThrowWeapon(OnThrowWeapon);
			_backpackGroupWindow.SetOnThrowItem(OnThrowItem);
		}

		private void OnThrowWeapon(IWeapon weapon)
		{
			_inventory.Weapons.PopItem(weapon);
			// The outer callback receives the weapon's Data, so both kinds of throw reach it as
			// IInventoryItemData.
			_onThrow?.Invoke(weapon.Data);
		}

		private void OnThrowItem(IInventoryItemData itemData)
		{
			// Finds the backpack item whose Data is the same object as the thrown data, and
			// FirstOrDefault yields null if there is none.
			var item = _inventory.Backpack.GetContainsItems().FirstOrDefault(i => i.Data == itemData);
			_inventory.Backpack.PopItem(item);
			// Throwing ammo also resends the weapon slots to the weapon view.
			if (itemData.ItemType == EInventoryItemType.Ammo)
			{
				_weaponGroupWindow.Update();
			}
			_onThrow?.Invoke(itemData);
		}

		private void OnAddItemBackpack(IInventoryItem item)
		{
			_backpackGroupWindow.Add(item.Data);
			// The capacity text is refreshed after every backpack add and remove.
			UpdateBackpackCapacity();
		}

		private void OnRemoveItemBackpack(IInventoryItem item)
		{
			_backpackGroupWindow.Remove(item.Data);
			UpdateBackpackCapacity();
		}

		private void OnAddItemWeapon(IInventoryItem item)
		{
			// A weapon add pushes the updated slot list to the view at once.
			_weaponGroupWindow.Add(item);
			_weaponGroupWindow.Update();
		}

		private void OnRemoveItemWeapon(IInventoryItem item)
		{
			_weaponGroupWindow.Remove(item);
		}

		private void SetBackpackGroupView(object someObject)
		{
			_backpackView = (IView<EInventoryGroupWindowLogicUnit>) someObject;
		}

		private void SetWeaponGroupView(object someObject)
		{
			_weaponView = (IView<EInventoryGroupWeaponWindowLogicUnit>) someObject;
		}

		public void SetInventoryButtonState(bool state)
		{
			_binder.InvokeEvent(EInventoryWindowLogicUnit.SetInventoryButtonState, state);
		}

		public void Show()
		{
			// Show first refreshes both groups and the capacity so the view opens with current
			// data, and it resets the backpack view state last.
			_backpackGroupWindow.Update();
			_weaponGroupWindow.Update();
			UpdateBackpackCapacity();
			
			_binder.InvokeEvent(EInventoryWindowLogicUnit.Show);
			_backpackGroupWindow.ResetViewState();
		}

		private void UpdateBackpackCapacity()
		{
			// For example, 3 items in a backpack of 10 gives "3/10".
			var capacity = $"{_inventory.Backpack.ItemsCount}/{_inventory.Backpack.MaxItemsCount}";
			_binder.InvokeEvent(EInventoryWindowLogicUnit.UpdateBackbackCapacity, capacity);
		}

		public void Close()
		{
			_binder.InvokeEvent(EInventoryWindowLogicUnit.Hide);
		}

		public void SetOnThrowCallback(Action<IInventoryItemData> onThrow)
		{
			_onThrow = onThrow;
		}

		public void Dispose()
		{
			_inventory.Backpack.OnAddItem -= OnAddItemBackpack;
			_inventory.Backpack.OnRemoveItem -= OnRemoveItemBackpack;
			_inventory.Weapons.OnAddItem -= OnAddItemWeapon;
			_inventory.Weapons.OnRemoveItem -= OnRemoveItemWeapon;
			// The group logics keep their own callbacks, but once this is cleared their throws are
			// no longer passed on.
			_onThrow = null;
		}
	}
}
