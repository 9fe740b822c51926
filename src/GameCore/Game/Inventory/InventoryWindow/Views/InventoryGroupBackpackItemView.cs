/*
 * Shows one backpack item in the inventory window and lets it be dragged. It fills the name, icon
 * and quantity labels and passes every drag event and per-frame update to a DragEntityBackpack
 * created in Initialize. The drag entity reports a throw-out through ItemThrownInvokator, which
 * forwards this view to the thrown callback. Initialize must run before the first Update or drag
 * event, since both use the drag entity.
 */
using System;
using General.Enums;
using General.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Controllers;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Pool.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameCore.Game.Inventory.InventoryWindow.Views
{
    public class InventoryGroupBackpackItemView : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private Text _name;
        [SerializeField] private Image _icon;
        [SerializeField] private Text _quantity;
        [SerializeField] private RectTransform _itemRectTransform;

        private IPoolWrapper _poolWrapper;

        private Action<InventoryGroupBackpackItemView> _onItemThrown;
        private Action<InventoryGroupBackpackItemView> _onItemActive;
        
        private IDragEntity _dragEntity;
        
        public string Name { get; private set; }

        public void Initialize(IPoolWrapper poolWrapper, ScrollRect scrollRect, Transform canvasTransform, RectTransform throwOutItemAreaRectTransform)
        {
            _poolWrapper = poolWrapper;
            // A new drag entity is made on every Initialize, so a reused pooled object does not
            // keep the one from its last spawn.
            _dragEntity = new DragEntityBackpack(_itemRectTransform, scrollRect, canvasTransform, throwOutItemAreaRectTransform);
            _dragEntity.SetOnDraggingItemThrown(ItemThrownInvokator);
        }

        public void SetData(IInventoryItemData itemData)
        {
            Name = itemData.Name;
            
            _name.text = Name;
            _icon.sprite = itemData.Icon;
            
            // Quantities above 9999 show as the infinity sign. For example, 10000 shows "∞" and
            // 9999 shows "9999".
            var quantityText = itemData.Quantity > 9999 ? "∞" : itemData.Quantity.ToString();
            _quantity.text = quantityText;
        }

        public void SetOnItemThrown(Action<InventoryGroupBackpackItemView> onItemThrown)
        {
            _onItemThrown = onItemThrown;
        }

        public void SetOnCurrentActiveItem(Action<InventoryGroupBackpackItemView> onItemActive)
        {
            _onItemActive = onItemActive;
        }

        public void SetItemMoveState(EDragEntityMoveState moveState)
        {
            _dragEntity.SetMoveState(moveState);
        }

        public void SetItemsCount(int count)
        {
            _dragEntity.SetItemsCount(count);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // The active-item callback runs before the drag starts, so the listener learns which
            // item is active before any drag handling.
            _onItemActive?.Invoke(this);
            
            _dragEntity.OnBeginDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            _dragEntity.OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _dragEntity.OnEndDrag(eventData);
        }

        private void ItemThrownInvokator()
        {
            _onItemThrown?.Invoke(this);
        }

        /// <summary>
        /// Passes the frame time to the drag entity every frame. Before Initialize the entity is
        /// null and this would throw.
        /// </summary>
        public void Update()
        {
            _dragEntity.CustomUpdate(Time.deltaTime);
        }

        public void Despawn()
        {
            // Callbacks are cleared so that a pooled object reused elsewhere cannot call the
            // previous owner's handlers.
            _onItemThrown = null;
            _onItemActive = null;
            _poolWrapper.Despawn(gameObject);
        }
    }
}
