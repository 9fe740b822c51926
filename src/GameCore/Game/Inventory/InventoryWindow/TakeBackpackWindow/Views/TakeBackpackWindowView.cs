/*
 * Runs the take-backpack window: it spawns pooled item views, keeps each inventory item mapped to
 * its view, and sizes the list to its rows. The binder is the only channel to the rest of the
 * game. Incoming events call the handlers registered in BinderInitialize, and the take and close
 * buttons send the selected items back out. BinderInitialize must come first, then InitializeView,
 * which sets the pool, the inventory and one operations object for each of four item types.
 * Selection and state rules for each item type live in those operations objects. The window shares
 * its item-to-view dictionary with the ammo operations.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Implementations;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Pool.Interfaces;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views
{
    public class TakeBackpackWindowView : MonoBehaviour, IView<ETakeBackpackWindowLogicUnit>
    {
        private const string BackpackItemPrefabName = "TakeBackpackItem";
        private const float PrefabRowsDisplayingCount = 3.5f;
        
        [SerializeField] private RectTransform _window;
        [SerializeField] private RectTransform _content;
        [SerializeField] private RectTransform _viewport;
        [SerializeField] private RectTransform _rowPrefab;
        [SerializeField] private Button _takeButton;
        [SerializeField] private Button _closeButton;
        
        private IPoolWrapper _poolWrapper;
        private IInventory _inventory;
        private IDictionary<EInventoryItemType, ITakeBackpackOperations> _operationsDictionary;
        /// <summary>
        /// Maps each inventory item to its spawned view. It is the only lookup for Update, Remove
        /// and SetItemViewState, and the ammo operations receive the same instance.
        /// </summary>
        private IDictionary<IInventoryItemData, TakeBackpackItemView> _dataDictionary;
        private IBinder<ETakeBackpackWindowLogicUnit> _binder;
        
        private float _rowHeight;
        private float _maxHeight;

        private void Awake()
        {
            _dataDictionary = new Dictionary<IInventoryItemData, TakeBackpackItemView>();
            _operationsDictionary = new Dictionary<EInventoryItemType, ITakeBackpackOperations>();
            
            // Each row takes its prefab height plus 5 percent, and the list grows to at most 3.5
            // rows. For a prefab 100 high, a row is 105 and the limit is 367.5.
            _rowHeight = _rowPrefab.sizeDelta.y * 1.05f;
            _maxHeight = _rowHeight * PrefabRowsDisplayingCount;
        }

        public void BinderInitialize(IBinder<ETakeBackpackWindowLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.Hide, Hide);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.InitializeView, Initialize);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.Add, SpawnAddItem);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.Update, UpdateData);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.Remove, DespawnRemoveItem);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.SetItemViewState, SetItemViewState);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.UpdateItemViewsStates, UpdateItemViewsStates);
            // The close button also sends the current selection, and the logic unit tells the
            // receiver which button was pressed.
            _closeButton.onClick.AddListener(() => TakeItems(ETakeBackpackWindowLogicUnit.CloseButtonPress));
            _takeButton.onClick.AddListener(() => TakeItems(ETakeBackpackWindowLogicUnit.TakeButtonPress));
        }

        /// <summary>
        /// Must run once, before any Add event. A second call would fail on Dictionary.Add with a
        /// duplicate key.
        /// </summary>
        private void Initialize(object someObject)
        {
            var initializeData = (KeyValuePair<IPoolWrapper, IInventory>) someObject;

            _poolWrapper = initializeData.Key;
            _inventory = initializeData.Value;
            
            _operationsDictionary.Add(EInventoryItemType.Weapon, new TakeBackpackWeaponsOperations(_inventory));
            // Only the ammo operations get the shared item-to-view dictionary.
            _operationsDictionary.Add(EInventoryItemType.Ammo, new TakeBackpackAmmoOperations(_inventory, _dataDictionary));
            _operationsDictionary.Add(EInventoryItemType.AidKit, new TakeBackpackAidKitOperations(_inventory));
            _operationsDictionary.Add(EInventoryItemType.Armor, new TakeBackpackArmorOperations(_inventory));
        }

        /// <summary>
        /// Item types other than the four registered in Initialize have no operations entry, and
        /// the lookup below would throw. Adding the same item data twice also throws at the
        /// dictionary Add.
        /// </summary>
        private void SpawnAddItem(object someObject)
        {
            var itemData = (IInventoryItemData) someObject;

            var spawnObject = _poolWrapper.Spawn(BackpackItemPrefabName, Vector3.zero, null);
            
            var inventoryItemView = spawnObject.GetComponent<TakeBackpackItemView>();
            
            inventoryItemView.Initialize(_poolWrapper);
            // SetData must come before the operations lookup because it sets the Type used as the
            // key.
            inventoryItemView.SetData(itemData);

            spawnObject.transform.SetParent(_content.transform);
            // SetParent keeps the world transform by default, which can change the local scale
            // under the new parent, so the scale is reset to one.
            spawnObject.transform.localScale = Vector3.one;

            _operationsDictionary[inventoryItemView.Type].AddItemViewToDictionary(EInventoryGroupBackpackItemState.Normal, inventoryItemView);

            inventoryItemView.SetOnItemSelectedChange(OnItemSelectedChange);
            _dataDictionary.Add(itemData, inventoryItemView);

            UpdateViewportSize();
        }

        private void OnItemSelectedChange(TakeBackpackItemView itemView, bool isSelect)
        {
            _operationsDictionary[itemView.Type].OnChange(itemView, isSelect);
        }

        /// <summary>
        /// Height is rows times row height, kept between one row and the limit. With rows of 105
        /// high, 0 children gives 105, 2 gives 210, and 5 gives 525, which is capped at 367.5. The
        /// window takes the viewport's width and the same height.
        /// </summary>
        private void UpdateViewportSize()
        {
            _viewport.sizeDelta = new Vector2(_viewport.sizeDelta.x, Mathf.Clamp(_rowHeight * _content.transform.childCount, _rowHeight, _maxHeight));
            _window.sizeDelta = new Vector2(_viewport.sizeDelta.x, Mathf.Clamp(_rowHeight * _content.transform.childCount, _rowHeight, _maxHeight));
        }

        private void UpdateData(object someObject)
        {
            var itemData = (IInventoryItemData) someObject;
            
            _dataDictionary[itemData].SetData(itemData);
        }

        /// <summary>
        /// After each operations object refreshes its views, items in DisabledSelected for ammo and
        /// aid kits are counted against the free backpack slots. With 10 slots, 8 used and 2 such
        /// items, 2 &gt;= 2, so every other ammo and aid-kit view in Selected or Normal becomes
        /// Disabled. Weapons and armor are left as they are.
        /// </summary>
        private void UpdateItemViewsStates(object someObject)
        {
            foreach (var operations in _operationsDictionary.Values)
            {
                operations.UpdateViewStates();
            }

            var ammoOperations = _operationsDictionary[EInventoryItemType.Ammo];
            var aidKitOperations = _operationsDictionary[EInventoryItemType.AidKit];
            
            var containedAmount = ammoOperations.GetCountOfState(EInventoryGroupBackpackItemState.DisabledSelected) + 
                             aidKitOperations.GetCountOfState(EInventoryGroupBackpackItemState.DisabledSelected);
            
            if (containedAmount >= _inventory.Backpack.MaxItemsCount - _inventory.Backpack.ItemsCount)
            {
                ammoOperations.SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Disabled);
                ammoOperations.SetStateForList(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
                
                aidKitOperations.SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Disabled);
                aidKitOperations.SetStateForList(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
            }
        }

        private void SetItemViewState(object someObject)
        {
            var stateData = (KeyValuePair<IInventoryItemData, EInventoryGroupBackpackItemState>) someObject;
            var itemData = stateData.Key;
            var state = stateData.Value;
            
            // State changes for items this window has no view for are ignored.
            if (_dataDictionary.ContainsKey(itemData))
            {
                _operationsDictionary[itemData.ItemType].SetViewState(_dataDictionary[itemData], state);
            }
        }

        private void TakeItems(ETakeBackpackWindowLogicUnit logicUnit)
        {
            // Only views in Selected are sent, not DisabledSelected. The LINQ query is deferred,
            // so it reads the dictionary when the receiver enumerates it, not at the moment of the
            // click.
            var selectedItems = _dataDictionary
                .Where(x => x.Value.CurrentState == EInventoryGroupBackpackItemState.Selected)
                .Select(x => x.Key);

            _binder.InvokeEvent(logicUnit, selectedItems);
        }

        private void Show(object someObject)
        {
            _window.gameObject.SetActive(true);
        }

        private void Hide(object someObject)
        {
            _window.gameObject.SetActive(false);

            // Hiding clears what each operations object has recorded, but the spawned views and
            // the item-to-view dictionary stay in place.
            foreach (var operations in _operationsDictionary.Values)
            {
                operations.Clear();
            }
        }

        private void DespawnRemoveItem(object someObject)
        {
            var itemData = (IInventoryItemData) someObject;

            var inventoryItemView = _dataDictionary[itemData];
            
            // The view leaves the operations' dictionaries before Despawn resets it to Normal, and
            // the window's own entry is removed last.
            _operationsDictionary[itemData.ItemType].RemoveContainedElementFromAllDictionaries(inventoryItemView);
            inventoryItemView.Despawn();
            _dataDictionary.Remove(itemData);

            UpdateViewportSize();
        }

        public void OnDestroy()
        {
            // Null-conditional because the window can be destroyed before BinderInitialize has
            // run.
            _binder?.Dispose();
        }
    }
}
