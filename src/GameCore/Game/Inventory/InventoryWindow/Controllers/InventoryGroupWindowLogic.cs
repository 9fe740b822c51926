/*
 * Mirrors a set of item data in a view: _data holds what the view currently shows, and each change
 * goes out through the binder as an Add, Remove or Update event. Draw reconciles the held set with
 * a new collection in two passes. The first pass removes held entries that are missing from the
 * new collection, and the second updates entries that are still held and adds new ones. Throw
 * requests from the view go to the callback set by SetOnThrowItem and are dropped while no
 * callback is set. BinderInitialize must come before any call that raises an event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Pool.Interfaces;
using MVC.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Inventory.InventoryWindow.Controllers
{
	public class InventoryGroupWindowLogic : IInventoryGroupWindowLogic
	{
		private readonly IPoolWrapper _poolWrapper;
		private readonly IList<IInventoryItemData> _data;

		private Action<IInventoryItemData> _onThrowItem;

		private IBinder<EInventoryGroupWindowLogicUnit> _binder;

		public InventoryGroupWindowLogic(IPoolWrapper poolWrapper)
		{
			_poolWrapper = poolWrapper;
			_data = new List<IInventoryItemData>();
		}

		public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EInventoryGroupWindowLogicUnit.ThrowItemFromView, ThrowItemFromView);
		}

		public void Initialize()
		{
			_binder.InvokeEvent(EInventoryGroupWindowLogicUnit.InitializeView, _poolWrapper);
		}

		public void Draw(IEnumerable<IInventoryItemData> receivedData)
		{
			// Loops over a copy because Remove changes _data during the loop. Example: held [A, B]
			// and received [B, C] removes A, updates B and adds C.
			foreach (var itemData in _data.ToArray())
			{
				if(receivedData.Contains(itemData)) 
					continue;
				Remove(itemData);
				_data.Remove(itemData);
			}
			// receivedData is enumerated again here after once per held item above, so it should
			// be a collection that can be enumerated more than once.
			foreach (var itemData in receivedData)
			{
				if(_data.Contains(itemData)) 
					UpdateItemData(itemData);
				else 
					Add(itemData);
			}
		}
		
		public void Draw(IEnumerable<IInventoryItem> receivedItems)
		{
			foreach (var itemData in _data.ToArray())
			{
				// An item matches when its Data is the same object as the held entry, since == on
				// interface types compares references.
				if(receivedItems.Any(i => i.Data == itemData)) 
					continue;
				Remove(itemData);
				_data.Remove(itemData);
			}
			foreach (var item in receivedItems)
			{
				var itemData = item.Data;
				if(_data.Contains(itemData)) 
					UpdateItemData(itemData);
				else 
					Add(itemData);
			}
		}

		public void Add(IInventoryItemData itemData)
		{
			// Only the list insert is guarded, so the Add event is raised even for data that is
			// already held.
			if(!_data.Contains(itemData))
				_data.Add(itemData);
			_binder.InvokeEvent(EInventoryGroupWindowLogicUnit.Add, itemData);
		}

		public void Remove(IInventoryItemData itemData)
		{
			// As in Add, the Remove event is raised whether or not the data was held.
			if(_data.Contains(itemData))
				_data.Remove(itemData);
			_binder.InvokeEvent(EInventoryGroupWindowLogicUnit.Remove, itemData);
		}

		public void SetOnThrowItem(Action<IInventoryItemData> onThrowItem)
		{
			_onThrowItem = onThrowItem;
		}

		private void ThrowItemFromView(object someObject)
		{
			var itemData = (IInventoryItemData)someObject;
			// With no callback set, a throw request from the view has no effect.
			if(_onThrowItem == null) 
				return;
			_onThrowItem.Invoke(itemData);
		}

		private void UpdateItemData(IInventoryItemData itemData)
		{
			_binder.InvokeEvent(EInventoryGroupWindowLogicUnit.Update, itemData);
		}

		public void Update()
		{
			// Resends every held entry to the view so the shown state is refreshed.
			foreach (var itemData in _data)
			{
				UpdateItemData(itemData);
			}
		}

		public void ResetViewState()
		{
			_binder.InvokeEvent(EInventoryGroupWindowLogicUnit.ResetViewState);
		}
	}
}
