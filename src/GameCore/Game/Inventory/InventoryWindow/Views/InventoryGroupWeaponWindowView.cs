/*
 * Shows a fixed set of weapon slots and lets the player drag a weapon icon out of its slot to drop
 * the weapon. The binder first delivers InitializeView, which sizes the weapon list to the slot
 * count, and then SetWeapons fills the slots by index. The three Unity drag callbacks share the
 * current element, its image and that image's original position, parent and color. OnEndDrag sends
 * the weapon name to the logic when the drop lands in the throw-out area, and it always puts the
 * image back.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameCore.Game.Inventory.InventoryWindow.Views
{
    /// <summary>
    /// UI parts of one weapon slot; it is serializable so each slot can be assigned in the
    /// Inspector.
    /// </summary>
    [System.Serializable]
    public class InventoryGroupWeaponElement
    {
        public Image WeaponImage;
        public Text NameText;
        public Text BulletCountText;

        public Image NoWeaponImage;

        /// <summary>
        /// Area tested against the pointer at drag start to pick the slot being dragged.
        /// </summary>
        public RectTransform WeaponRectTransform;
    }

    public class InventoryGroupWeaponWindowView : MonoBehaviour, IView<EInventoryGroupWeaponWindowLogicUnit>,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private InventoryGroupWeaponElement[] _elements;

        [SerializeField] private RectTransform _throwOutItemAreaRectTransform;

        /// <summary>
        /// Parallel to _elements: index i holds the weapon shown in slot i, or null for an empty
        /// slot.
        /// </summary>
        private IList<IWeapon> _weapons;
        private InventoryGroupWeaponElement _currentDraggingElement;

        private Image _currentDraggingImage;
        /// <summary>
        /// Saved at drag start so OnEndDrag can restore the dragged icon's position, parent and
        /// color.
        /// </summary>
        private Vector3 _initialPosition;
        private Transform _initialParent;
        private Color _initialColor;

        private IBinder<EInventoryGroupWeaponWindowLogicUnit> _binder;

        /// <inheritdoc/>
        public void BinderInitialize(IBinder<EInventoryGroupWeaponWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.InitializeView, Initialize);
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.SetWeapons, SetWeapons);
        }

        private void Initialize(object someObject)
        {
            _weapons = new List<IWeapon>();

            for (int i = 0; i < _elements.Length; i++)
            {
                _weapons.Add(null);
            }
        }

        private void SetWeapons(object someObject)
        {
            var weapons = (IList<IWeapon>) someObject;

            // Slot i takes weapons[i], so the list must not be longer than _elements, and slots
            // past weapons.Count keep their previous contents.
            for (int i = 0; i < weapons.Count; i++)
            {
                var weapon = weapons[i];
                var element = _elements[i];

                if (weapon == null)
                {
                    _weapons[i] = null;
                    SetElementEmptyState(element, true);
                }
                else
                {
                    _weapons[i] = weapon;
                    // Totals above 9999 show as an infinity sign: 12 loaded with a total of 10000
                    // reads "12/∞", while 12 and 90 read "12/90".
                    string bulletCount = weapon.WeaponMagazine.TotalBulletCount > 9999
                        ? "∞"
                        : weapon.WeaponMagazine.TotalBulletCount.ToString();

                    element.BulletCountText.text = $"{weapon.WeaponMagazine.BulletCount}/{bulletCount}";
                    element.WeaponImage.sprite = weapon.Data.Icon;
                    element.NameText.text = weapon.Name;
                    SetElementEmptyState(_elements[i], false);
                }
            }
        }

        /// <summary>
        /// True shows the no-weapon placeholder, hides the icon, name and ammo text, and resets the
        /// ammo text to "0/0"; false does the reverse without touching the text.
        /// </summary>
        private void SetElementEmptyState(InventoryGroupWeaponElement element, bool state)
        {
            if (state)
            {
                element.BulletCountText.text = "0/0";
            }

            element.NoWeaponImage.gameObject.SetActive(state);
            element.WeaponImage.gameObject.SetActive(!state);
            element.NameText.gameObject.SetActive(!state);
            element.BulletCountText.gameObject.SetActive(!state);
        }

        /// <summary>
        /// Unity event. Called whenever script is destroy.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }

        /// <inheritdoc/>
        public void OnBeginDrag(PointerEventData eventData)
        {
            foreach (var element in _elements)
            {
                // A slot qualifies only when the pointer is inside its rect and its icon is
                // active, so empty slots cannot start a drag.
                if (GetScreenCoordinates(element.WeaponRectTransform).Contains(eventData.position) &&
                    element.WeaponImage.gameObject.GetActive())

                {
                    _currentDraggingElement = element;

                    _currentDraggingImage = element.WeaponImage;
                    _initialPosition = _currentDraggingImage.transform.position;
                    _initialParent = _currentDraggingImage.transform.parent;
                    _initialColor = _currentDraggingImage.color;
                    // Reparenting to the canvas takes the icon out of its slot's hierarchy while
                    // it follows the pointer, and alpha 180 of 255 makes it partly transparent.
                    _currentDraggingImage.rectTransform.SetParent(_currentDraggingElement.WeaponImage.canvas.transform);
                    _currentDraggingImage.color = new Color32(255, 255, 255, 180);
                }
            }
        }

        /// <inheritdoc/>
        public void OnDrag(PointerEventData eventData)
        {
            // This is null when the drag did not start on a filled slot, and the movement is then
            // ignored.
            if (_currentDraggingImage != null)
            {
                _currentDraggingImage.gameObject.transform.position = eventData.position;
            }
        }

        /// <inheritdoc/>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (_currentDraggingElement == null)
            {
                return;
            }

            if (GetScreenCoordinates(_throwOutItemAreaRectTransform).Contains(eventData.position))
            {
                // The slot's index in _elements is also its index in _weapons, so it finds the
                // weapon that was shown there.
                int index = System.Array.IndexOf(_elements, _currentDraggingElement);
                
                _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.RemoveWeaponFromView, _weapons[index].Name);
                SetElementEmptyState(_currentDraggingElement, true);
            }
            
            // This runs whether or not the weapon was thrown and returns the icon to its slot.
            // Clearing the fields ends the drag, so later OnDrag calls do nothing.
            _currentDraggingImage.transform.position = _initialPosition;
            _currentDraggingImage.rectTransform.SetParent(_initialParent);
            _currentDraggingImage.color = _initialColor;
            
            _currentDraggingImage = null;
            _currentDraggingElement = null;
            _initialParent = null;
        }

        private Rect GetScreenCoordinates(RectTransform uiElement)
        {
            var worldCorners = new Vector3[4];

            uiElement.GetWorldCorners(worldCorners);
            // Builds a rect from the bottom-left (index 0) and top-right (index 2) world corners.
            // For example, corners (100,50) and (300,150) give Rect(100,50,200,100), which is then
            // tested against pointer positions.
            var result = new Rect(
                worldCorners[0].x,
                worldCorners[0].y,
                worldCorners[2].x - worldCorners[0].x,
                worldCorners[2].y - worldCorners[0].y);

            return result;
        }
    }
}
