/*
 * Drives the take-backpack window: it keeps the list of item data the window shows and turns each
 * change into a binder event for the view. BinderInitialize must run first, since every other
 * method sends events through the binder and the take and close button handlers are registered
 * there. Draw reconciles the shown list with new input, while Add and Remove raise events only
 * when the list actually changes. The take and close buttons hand the selected data to the
 * callback set through SetOnTakeSelectedItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Enums;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Pool.Interfaces;
using MVC.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;

namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
	public class TakeBackpackWindowController : ITakeBackpackWindowController, ILogic<ETakeBackpackWindowLogicUnit>, IWindow
	{
		public bool IsOpen { get; private set; }

		private readonly IPoolWrapper _poolWrapper;
		/// <summary>
		/// Item data the window now shows; Add keeps this list free of duplicates.
		/// </summary>
		private readonly IList<IInventoryItemData> _data;
		private readonly IWindowFSM<EGameWindowType> _windowFsm;

		private Action<IEnumerable<IInventoryItemData>> _onTake;

		private IBinder<ETakeBackpackWindowLogicUnit> _binder;

		public TakeBackpackWindowController(IPoolWrapper poolWrapper, IWindowFSM<EGameWindowType> windowFsm)
		{
			_poolWrapper = poolWrapper;
			_windowFsm = windowFsm;
			_data = new List<IInventoryItemData>();
		}

		public void BinderInitialize(IBinder<ETakeBackpackWindowLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ETakeBackpackWindowLogicUnit.CloseButtonPress, OnCloseButtonPress);
			_binder.AddListenerObject(ETakeBackpackWindowLogicUnit.TakeButtonPress, OnTakeButtonPress);
		}

		public void Initialize(IInventory inventory)
		{
			// The pool and the inventory travel together as one KeyValuePair payload.
			_binder.InvokeEvent(ETakeBackpackWindowLogicUnit.InitializeView,
				new KeyValuePair<IPoolWrapper, IInventory>(_poolWrapper, inventory));
		}

		public void Draw(IEnumerable<IInventoryItemData> receivedData)
		{
			// The list is copied to an array because Remove changes _data during the loop.
			IInventoryItemData[] data = _data.ToArray();

			for (int i = 0; i < data.Length; i++)
			{
				IInventoryItemData itemData = data[i];

				// Shown data missing from the new input is dropped first, then new entries are
				// added and ones already shown get Update; for example, shown {A,B} and received
				// {B,C} removes A, updates B and adds C.
				if (receivedData.Contains(itemData) == false)
				{
					Remove(itemData);
					_data.Remove(itemData);
				}
			}

			foreach (IInventoryItemData itemData in receivedData)
			{
				if (_data.Contains(itemData) == false)
				{
					Add(itemData);
				}
				else
				{
					UpdateItemData(itemData);
				}
			}
		}

		public void Draw(IEnumerable<IInventoryItem> receivedItems)
		{
			IInventoryItemData[] data = _data.ToArray();

			for (int i = 0; i < data.Length; i++)
			{
				IInventoryItemData itemData = data[i];

				// Same reconciliation as the other Draw, but it matches shown data against each
				// received item's Data.
				if (receivedItems.Any(item => item.Data == itemData) == false)
				{
					Remove(itemData);
					_data.Remove(itemData);
				}
			}

			foreach (IInventoryItem item in receivedItems)
			{
				if (_data.Contains(item.Data) == false)
				{
					Add(item.Data);
				}
				else
				{
					UpdateItemData(item.Data);
				}
			}
		}


		public void SetItemViewState(IInventoryItemData itemData, EInventoryGroupBackpackItemState state)
		{
			KeyValuePair<IInventoryItemData, EInventoryGroupBackpackItemState> dataState =
				new KeyValuePair<IInventoryItemData, EInventoryGroupBackpackItemState>(itemData, state);

			_binder.InvokeEvent(ETakeBackpackWindowLogicUnit.SetItemViewState, dataState);
		}

		public void Add(IInventoryItemData itemData)
		{
			// A duplicate add sends no event, and likewise Remove sends none for data that is not
			// shown.
			if (_data.Contains(itemData) == false)
			{
				_data.Add(itemData);

				_binder.InvokeEvent(ETakeBackpackWindowLogicUnit.Add, itemData);
			}
		}

		public void Remove(IInventoryItemData itemData)
		{
			if (_data.Contains(itemData))
			{
				_data.Remove(itemData);

				_binder.InvokeEvent(ETakeBackpackWindowLogicUnit.Remove, itemData);
			}
		}

		private void UpdateItemData(IInventoryItemData itemData)
		{
			_binder.InvokeEvent(ETakeBackpackWindowLogicUnit.Update, itemData);
		}

		public void Show()
		{
			_binder.InvokeEvent(ETakeBackpackWindowLogicUnit.Show, null);
			IsOpen = true;
		}

		public void Close()
		{
			// Each entry goes through Remove so the view gets a Remove event for it before the
			// window hides.
			foreach (IInventoryItemData data in _data.ToArray())
			{
				Remove(data);
			}

			_data.Clear();

			_binder.InvokeEvent(ETakeBackpackWindowLogicUnit.Hide, null);
			IsOpen = false;
		}

		private void OnTakeButtonPress(object someObject)
		{
			// The view's payload is cast to the selected item data; after the callback runs, the
			// view is asked to refresh its item states.
			IEnumerable<IInventoryItemData> itemDatas = (IEnumerable<IInventoryItemData>)someObject;

			_onTake?.Invoke(itemDatas);

			UpdateItemViewsStates();
		}

		private void OnCloseButtonPress(object someObject)
		{
			// Closing also takes the selected items before the window state machine moves to
			// NothingWindow.
			OnTakeButtonPress(someObject);


			_windowFsm.Advance(EGameWindowType.NothingWindow);
		}

		public void SetOnTakeSelectedItems(Action<IEnumerable<IInventoryItemData>> onTake)
		{
			_onTake = onTake;
		}

		public void UpdateItemViewsStates()
		{
			_binder.InvokeEvent(ETakeBackpackWindowLogicUnit.UpdateItemViewsStates, null);
		}
	}
}
