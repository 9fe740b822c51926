/*
 * Shows backpack items as pooled row views and keeps them in step with the inventory logic through
 * a binder. BinderInitialize registers a handler for each logic message. InitializeView must
 * arrive first, because it supplies the pool and creates the dictionary that every other handler
 * uses. Add spawns a row and maps the item data to it, and Update and Remove look that row up by
 * the same data. Row callbacks for a thrown or activated item go back out through the binder or
 * act on the other rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Pool.Interfaces;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using General.Enums;
using GameCore.Game.Inventory.InventoryWindow.Enums;
using Zenject;

namespace GameCore.Game.Inventory.InventoryWindow.Views
{
    /// <summary>
    /// Backpack window view.
    /// </summary>
    public class InventoryGroupBackpackWindowView : MonoBehaviour, IView<EInventoryGroupWindowLogicUnit>
    {
        /// <summary>
        /// Pool key passed to Spawn; it has to match a prefab name the pool wrapper can spawn.
        /// </summary>
        private const string BackpackItemPrefabName = "BackpackItem";

        [SerializeField]
        private GameObject _backpackTableContent;

        [SerializeField]
        private Transform _canvas;

        [SerializeField]
        private RectTransform _throwOutItemAreaRectTransform;

        [SerializeField]
        private ScrollRect _scrollRect;

        private IPoolWrapper _poolWrapper;

        /// <summary>
        /// Maps each shown item data to its row view. Update and Remove must pass a key that
        /// matches the one Add received, and adding the same data twice throws ArgumentException
        /// from Dictionary.Add.
        /// </summary>
        private IDictionary<IInventoryItemData, InventoryGroupBackpackItemView> _dataDictionary;

        private IBinder<EInventoryGroupWindowLogicUnit> _binder;
      
        /// <inheritdoc/>
        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.InitializeView, Initialize);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.Add, SpawnAddItem);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.Update, UpdateData);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.Remove, DespawnRemoveItem);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.ResetViewState, ResetViewState);
        }

        private void Initialize(object someObject)
        {
            _poolWrapper = (IPoolWrapper) someObject;
            _dataDictionary = new Dictionary<IInventoryItemData, InventoryGroupBackpackItemView>();
        }

        private void SpawnAddItem(object someObject)
        {
            var data = (IInventoryItemData) someObject;
            // The pool spawns the row with no parent, so it is reparented under the table content
            // and its scale is reset to one afterwards.
            var spawnObject = _poolWrapper.Spawn(BackpackItemPrefabName, Vector3.zero, null);
            var inventoryBackpackView = spawnObject.GetComponent<InventoryGroupBackpackItemView>();

            inventoryBackpackView.Initialize(_poolWrapper, _scrollRect, _canvas, _throwOutItemAreaRectTransform);
            inventoryBackpackView.SetData(data);
            spawnObject.transform.SetParent(_backpackTableContent.transform);
            spawnObject.transform.localScale = Vector3.one;
            // These two callbacks let the row report a throw or its activation back to this view.
            inventoryBackpackView.SetOnItemThrown(OnItemThrown);
            inventoryBackpackView.SetOnCurrentActiveItem(OnCurrentActiveItem);

            _dataDictionary.Add(data, inventoryBackpackView);
        }

        /// <summary>
        /// When one row becomes active, every other row is told to stop moving and the active row
        /// receives the total row count, e.g. 4 when four items are shown.
        /// </summary>
        private void OnCurrentActiveItem(InventoryGroupBackpackItemView itemView)
        {
            foreach (var item in _dataDictionary.Values)
            {
                if (item != itemView)
                {
                    item.SetItemMoveState(EDragEntityMoveState.Stop);
                }
                else
                {
                    item.SetItemsCount(_dataDictionary.Values.Count);
                }
            }
        }
        
        private void OnItemThrown(InventoryGroupBackpackItemView itemView)
        {
            // Reverse lookup from row to data by scanning the dictionary. When nothing matches,
            // FirstOrDefault yields a default pair whose Key is null, which the check below turns
            // into an exception instead of forwarding null to the logic.
            var itemDataKeyValuePair = _dataDictionary.FirstOrDefault(kvp => 
                kvp.Value == itemView);
            var itemData = itemDataKeyValuePair.Key;
            
            if (itemData == null)
            {
                throw new Exception("Error. No such itemData in _dataDictionary");
            }

            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.ThrowItemFromView, itemData);
        }

        private void DespawnRemoveItem(object someObject)
        {
            var data = (IInventoryItemData)someObject;

            // Returns the row to the pool before dropping the mapping; data that was never added
            // throws KeyNotFoundException at the indexer.
            _dataDictionary[data].Despawn();
            _dataDictionary.Remove(data);
        }

        private void UpdateData(object someObject)
        {
            var data = (IInventoryItemData) someObject;
            _dataDictionary[data].GetComponent<InventoryGroupBackpackItemView>().SetData(data);
        }

        private void ResetViewState(object someObject)
        {
            foreach (var inventoryGroupBackpackItemView in _dataDictionary.Values)
            {
                inventoryGroupBackpackItemView.SetItemMoveState(EDragEntityMoveState.Stop);
            }
            
            // A vertical scrollbar value of 1 is the top, so the list scrolls back to its start.
            _scrollRect.verticalScrollbar.value = 1;
        }

        /// <summary>
        /// Unity event. Called whenever script is destroy.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
