/*
 * Keeps a fixed number of weapon slots that match the inventory's weapon capacity, with null
 * marking an empty slot, and sends that slot list to the view on Update. Incoming inventory items
 * are turned into weapons by the shared visitor, whose Weapon property is read right after Accept.
 * The view can ask to drop weapons by name: each matching slot is cleared and the weapon is passed
 * to the throw callback. BinderInitialize has to run before Initialize, because Initialize raises
 * an event through the binder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors;
using MVC.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Inventory.InventoryWindow.Controllers
{
	public class InventoryGroupWeaponWindowLogic : IInventoryGroupWeaponWindowLogic
	{
		/// <summary>
		/// A weapon's position in this list is its slot index, and null means the slot is free.
		/// </summary>
		private IList<IWeapon> _weapons;
		private GetWeaponVisitor _getWeaponVisitor;
		private Action<IWeapon> _onThrowAction;

		private IBinder<EInventoryGroupWeaponWindowLogicUnit> _binder;

		public void BinderInitialize(IBinder<EInventoryGroupWeaponWindowLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.RemoveWeaponFromView, RemoveWeaponFromView);
		}

		public void Initialize(IInventory inventory)
		{
			_weapons = new List<IWeapon>();
			// For example, a MaxItemsCount of 3 gives [null, null, null].
			for (var i = 0; i < inventory.Weapons.MaxItemsCount; i++)
			{
				_weapons.Add(null);
			}

			_getWeaponVisitor = new GetWeaponVisitor();
			_binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.InitializeView);
		}

		public void Add(IInventoryItem item)
		{
			// Accept fills the visitor's Weapon, which is read straight away before another call
			// can overwrite it.
			item.Accept(_getWeaponVisitor);
			var weapon = _getWeaponVisitor.Weapon;
			if (_weapons.Contains(weapon))
				return;

			// Takes the lowest free slot, so [A, null, B] puts the new weapon at index 1.
			var freeSlotIndex = _weapons.IndexOf(null);
			if (freeSlotIndex == -1)
			{
				throw new Exception("Error. No free slots in _weapons");
			}
			else
			{
				_weapons[freeSlotIndex] = weapon;
			}
		}
		
		public void Remove(IInventoryItem item)
		{
			item.Accept(_getWeaponVisitor);
			var weapon = _getWeaponVisitor.Weapon;
			if (!_weapons.Contains(weapon)) 
				return;
			var slotIndex = _weapons.IndexOf(weapon);
			// Leaves a gap instead of shifting, so the other weapons keep their slot indices.
			_weapons[slotIndex] = null;
		}

		public void SetOnThrowWeapon(Action<IWeapon> onThrowAction)
		{
			_onThrowAction = onThrowAction;
		}

		private void RemoveWeaponFromView(object someObject)
		{
			var weaponName = (string) someObject;
			// Loops over a copy because slots are written inside the loop, and every weapon with a
			// matching Name is removed.
			foreach (var weapon in _weapons.ToList())
			{
				if(weapon == null)
					continue;
				if (weapon.Name != weaponName)
					continue;
				var slotIndex = _weapons.IndexOf(weapon);
				_weapons[slotIndex] = null;
				_onThrowAction?.Invoke(weapon);
			}
		}

		public void Update()
		{
			// Sends the whole slot list, empty null slots included.
			_binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.SetWeapons, _weapons);
		}
	}
}
