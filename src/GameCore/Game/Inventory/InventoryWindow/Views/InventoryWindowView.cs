/*
 * Top-level inventory window: it opens and closes the inventory panel, shows the backpack capacity
 * text and hands its two group views to the logic. BinderInitialize subscribes to the logic's
 * messages and wires the three buttons. Button clicks go back through the binder as
 * ShowInventoryFromView or HideInventoryFromView requests, and the panel changes only when the
 * logic answers with Show or Hide.
 */
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using GameCore.Game.Inventory.InventoryWindow.Enums;

namespace GameCore.Game.Inventory.InventoryWindow.Views
{
    /// <summary>
    /// Main inventory window view with the backpack group view and the weapon group view.
    /// </summary>
    public class InventoryWindowView : MonoBehaviour, IView<EInventoryWindowLogicUnit>
    {
        /// <summary>
        /// Public fields assigned in the Inspector and passed to the logic in InitializeView.
        /// </summary>
        public InventoryGroupBackpackWindowView InventoryGroupBackpackWindowView;
        public InventoryGroupWeaponWindowView InventoryGroupWeaponWindowView;
        
        [SerializeField]
        private Button _inventoryButton;

        [SerializeField]
        private Button _closeButton;
        
        [SerializeField]
        private Button _backgroundCloseButton;

        [SerializeField]
        private GameObject _inventoryObject;
        
        [SerializeField]
        private Text _backpackCapacityText;
        
        private IBinder<EInventoryWindowLogicUnit> _binder;

        /// <inheritdoc/>
        public void BinderInitialize(IBinder<EInventoryWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.Hide, Hide);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetInventoryButtonState, SetInventoryButtonState);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.UpdateBackbackCapacity, UpdateBackpackCapacity);

            _inventoryButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EInventoryWindowLogicUnit.ShowInventoryFromView, null);
            });

            _closeButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EInventoryWindowLogicUnit.HideInventoryFromView, null);
            });

            // Clicking the background sends the same hide request as the close button.
            _backgroundCloseButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EInventoryWindowLogicUnit.HideInventoryFromView, null);
            });
        }

        /// <summary>
        /// Called through MVC when need to initialize its view.
        /// </summary>
        /// <param name="someObject">Some Object</param>
        private void InitializeView(object someObject)
        {
            // Each child view is passed through the binder so the logic can set it up; this view
            // does not initialize them itself.
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetBackpackGroupView, InventoryGroupBackpackWindowView);
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetWeaponGroupView, InventoryGroupWeaponWindowView);
        }

        private void UpdateBackpackCapacity(object someObject)
        {
            // Expects an already formatted string; a payload of any other type throws
            // InvalidCastException.
            _backpackCapacityText.text = (string) someObject;
        }

        private void Show(object someObject)
        {
            _inventoryObject.SetActive(true);
        }

        private void Hide(object someObject)
        {
            _inventoryObject.SetActive(false);
        }

        private void SetInventoryButtonState(object someObject)
        {
            // Unboxes the payload, so it must be a boxed bool. It shows or hides only the open
            // button, not the panel.
            var state = (bool) someObject;

            _inventoryButton.gameObject.SetActive(state);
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
