/*
 * Shows one backpack item (name, icon and quantity) as a toggle button in the take-backpack list.
 * Initialize wires the click handler and records the button's color; SetData fills the labels and
 * stores Name and Type. Clicks switch between Normal and Selected and report the change through
 * the callback given to SetOnItemSelectedChange, while SetState can also be called from outside to
 * disable an item. Despawn undoes the wiring and returns the object to the pool, so the next spawn
 * must call Initialize again.
 */
using System;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Pool.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views
{
    public class TakeBackpackItemView : MonoBehaviour
    {
        [SerializeField] private Text _name;
        [SerializeField] private Image _icon;
        [SerializeField] private Text _quantity;
        [SerializeField] private Button _selectItemButton;
        [SerializeField] private RectTransform _itemRectTransform;

        /// <summary>
        /// Backs CurrentState and is changed only by SetState, so the button's color and
        /// interactable flag always match this value.
        /// </summary>
        private EInventoryGroupBackpackItemState _currentState;
        private IPoolWrapper _poolWrapper;
        private Color _normalColor;
        private Action<TakeBackpackItemView, bool> _onItemSelected;

        public string Name { get; private set; }

        public EInventoryItemType Type { get; private set; }

        public EInventoryGroupBackpackItemState CurrentState { get => _currentState; }

        public void Initialize(IPoolWrapper poolWrapper)
        {
            _poolWrapper = poolWrapper;

            _selectItemButton.onClick.AddListener(SelectItemButtonOnClick);

            _currentState = EInventoryGroupBackpackItemState.Normal;

            // Saves the button's current color so that SetState can restore it for Normal and
            // Disabled. Initialize must therefore run before any SetState call.
            _normalColor = _selectItemButton.image.color;
        }

        /// <summary>
        /// A click toggles Normal to Selected and back and reports true or false to the callback.
        /// In Disabled or DisabledSelected a click changes nothing and reports nothing.
        /// </summary>
        private void SelectItemButtonOnClick()
        {
            switch (_currentState)
            {
                case EInventoryGroupBackpackItemState.Normal:
                    SetState(EInventoryGroupBackpackItemState.Selected);
                    _onItemSelected?.Invoke(this, true);
                    break;
                case EInventoryGroupBackpackItemState.Selected:
                    SetState(EInventoryGroupBackpackItemState.Normal);
                    _onItemSelected?.Invoke(this, false);
                    break;
            }
        }

        public void SetData(IInventoryItemData itemData)
        {
            Name = itemData.Name;
            // Type is the key the window uses to find this item's operations, so it must be set
            // before the window registers the view.
            Type = itemData.ItemType;

            _name.text = Name;
            _icon.sprite = itemData.Icon;
            _quantity.text = itemData.Quantity.ToString();
        }

        public void SetOnItemSelectedChange(Action<TakeBackpackItemView, bool> onItemSelected)
        {
            _onItemSelected = onItemSelected;
        }

        public void SetState(EInventoryGroupBackpackItemState state)
        {
            switch (state)
            {
                case EInventoryGroupBackpackItemState.Normal:
                    _selectItemButton.interactable = true;
                    _selectItemButton.image.color = _normalColor;
                    _currentState = EInventoryGroupBackpackItemState.Normal;
                    break;
                case EInventoryGroupBackpackItemState.Selected:
                    _selectItemButton.interactable = true;
                    _selectItemButton.image.color = new Color32(240, 201, 34, 255);
                    _currentState = EInventoryGroupBackpackItemState.Selected;
                    break;
                case EInventoryGroupBackpackItemState.Disabled:
                    _selectItemButton.interactable = false;
                    _selectItemButton.image.color = _normalColor;
                    _currentState = EInventoryGroupBackpackItemState.Disabled;
                    break;
                // Any state other than the three above becomes DisabledSelected, which shows the
                // selected color but leaves interactable as the previous state set it.
                default:
                    _selectItemButton.image.color = new Color32(240, 201, 34, 255);
                    _currentState = EInventoryGroupBackpackItemState.DisabledSelected;
                    break;
            }
        }

        public void Despawn()
        {
            // Resets the color and interactable flag before returning to the pool, so a reused
            // object starts out Normal.
            SetState(EInventoryGroupBackpackItemState.Normal);
            _onItemSelected = null;
            // Initialize adds the click listener again on every spawn, so removing it here keeps
            // listeners from piling up on reused objects.
            _selectItemButton.onClick.RemoveAllListeners();
            _poolWrapper.Despawn(gameObject);
        }

        private Rect GetScreenCoordinates(RectTransform uiElement)
        {
            var worldCorners = new Vector3[4];
            uiElement.GetWorldCorners(worldCorners);
            return new Rect(
                worldCorners[0].x,
                worldCorners[0].y,
                worldCorners[2].x - worldCorners[0].x,
                worldCorners[2].y - worldCorners[0].y
            );
        }
    }
}
