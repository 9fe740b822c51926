/*
 * Shows, hides and repositions the in-game HUD elements, each a CanvasGroup, in response to
 * messages that arrive through a binder keyed by EHudControllerLogicUnit. BinderInitialize wires
 * each message to a private handler. Awake maps each element enum value to its serialized
 * CanvasGroup, and Initialize decides whether the debug-only elements stay usable. An element's
 * visibility is set by changing alpha, interactable and blocksRaycasts together, while the whole
 * HUD root is switched with SetActive. Handlers receive an untyped object and cast it to the
 * payload type they expect, so a payload of the wrong type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.HudController.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.HudController.Views
{
    public class HudControllerView : MonoBehaviour, IView<EHudControllerLogicUnit>
    {
        /// <summary>
        /// Root GameObject switched by ActivateHudRoot and DeactivateHudRoot, which turns the whole
        /// HUD on or off apart from the per-element CanvasGroup states.
        /// </summary>
        [SerializeField] private GameObject _hudParent;
        
        [SerializeField] private CanvasGroup _actionButton;
        [SerializeField] private CanvasGroup _airdropButton;
        [SerializeField] private CanvasGroup _jumpButton;
        [SerializeField] private CanvasGroup _aimButton;
        [SerializeField] private CanvasGroup _fistAttackButton;
        [SerializeField] private CanvasGroup _shotButton;
        [SerializeField] private CanvasGroup _shotButtonForSniper;
        [SerializeField] private CanvasGroup _switchCameraButton;
        [SerializeField] private CanvasGroup _inventoryButton;
        [SerializeField] private CanvasGroup _playersTableButton;
        [SerializeField] private CanvasGroup _playersTableServiceButtons;
        [SerializeField] private CanvasGroup _moveStick;
        [SerializeField] private CanvasGroup _weaponSelector;
        [SerializeField] private CanvasGroup _playerHp;
        [SerializeField] private CanvasGroup _playerArmor;
        [SerializeField] private CanvasGroup _playerStats;
        [SerializeField] private CanvasGroup _crosshire;
        [SerializeField] private CanvasGroup _sniperScope;
        [SerializeField] private CanvasGroup _crossHireHit;
        [SerializeField] private CanvasGroup _reloadButton;
        [SerializeField] private CanvasGroup _radar;
        [SerializeField] private CanvasGroup _damageIndicator;
        [SerializeField] private CanvasGroup _roomTime;
        [SerializeField] private CanvasGroup _aidKitButton;
        
        /// <summary>
        /// Every element that SetState, SetElementAnchors and SetElementAnchoredPosition can reach;
        /// a key missing here makes those methods throw.
        /// </summary>
        private IDictionary<EHudControllerElement, CanvasGroup> _hudElements;
        /// <summary>
        /// Elements kept hidden in non-debug builds. PlayersTableButton is also in _hudElements,
        /// but PlayersTableServiceButtons is only here, so SetState and the anchor methods throw
        /// for it.
        /// </summary>
        private IDictionary<EHudControllerElement, CanvasGroup> _hudElementsForDebug;
        private IBinder<EHudControllerLogicUnit> _binder;
        
        /// <summary>
        /// Starts true, so until the InitializeView message arrives every element, debug ones
        /// included, follows show and hide requests.
        /// </summary>
        private bool _isDebugBuild = true;
        
        /// <summary>
        /// Registers one handler per message, so a message sent before this call reaches no
        /// handler; the binder is kept so OnDestroy can dispose it.
        /// </summary>
        public void BinderInitialize(IBinder<EHudControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EHudControllerLogicUnit.ShowAllElements, ShowAllElements);
            _binder.AddListenerObject(EHudControllerLogicUnit.HideAllElements, HideAllElements);
            _binder.AddListenerObject(EHudControllerLogicUnit.ActivateHudRoot, ActivateHudRoot);
            _binder.AddListenerObject(EHudControllerLogicUnit.DeactivateHudRoot, DeactivateHudRoot);
            _binder.AddListenerObject(EHudControllerLogicUnit.SetElementState, SetElementState);
            _binder.AddListenerObject(EHudControllerLogicUnit.SetElementAnchors, SetElementAnchors);
            _binder.AddListenerObject(EHudControllerLogicUnit.SetElementAnchoredPosition, SetElementAnchoredPosition);
            _binder.AddListenerObject(EHudControllerLogicUnit.InitializeView, Initialize);
        }

        private void Awake()
        {
            // Built in Awake from the serialized references, so a field left unassigned in the
            // Inspector is stored here anyway and fails only when that element is first changed.
            _hudElements = new Dictionary<EHudControllerElement, CanvasGroup>
            {
                { EHudControllerElement.ActionButton, _actionButton },
                { EHudControllerElement.AirdropButton, _airdropButton },
                { EHudControllerElement.JumpButton, _jumpButton },
                { EHudControllerElement.AimButton, _aimButton },
                { EHudControllerElement.FistAttackButton, _fistAttackButton },
                { EHudControllerElement.ShotButton, _shotButton },
                { EHudControllerElement.ShotButtonForSniper, _shotButtonForSniper },
                { EHudControllerElement.SwitchCameraButton, _switchCameraButton },
                { EHudControllerElement.InventoryButton, _inventoryButton },
                { EHudControllerElement.PlayersTableButton, _playersTableButton },
                { EHudControllerElement.MoveStick, _moveStick },
                { EHudControllerElement.WeaponSelector, _weaponSelector },
                { EHudControllerElement.PlayerHp, _playerHp },
                { EHudControllerElement.PlayerArmor, _playerArmor },
                { EHudControllerElement.PlayerStats, _playerStats },
                { EHudControllerElement.Crosshire, _crosshire },
                { EHudControllerElement.SniperScope, _sniperScope },
                { EHudControllerElement.CrosshireHit, _crossHireHit },
                { EHudControllerElement.ReloadButton, _reloadButton },
                { EHudControllerElement.Radar, _radar },
                { EHudControllerElement.DamageIndicator, _damageIndicator },
                { EHudControllerElement.RoomTime, _roomTime },
                { EHudControllerElement.AidKitButton, _aidKitButton },
            };

            _hudElementsForDebug = new Dictionary<EHudControllerElement, CanvasGroup>
            {
                { EHudControllerElement.PlayersTableButton, _playersTableButton },
                { EHudControllerElement.PlayersTableServiceButtons, _playersTableServiceButtons },
            };
        }

        private void Initialize(object someObject)
        {
            // Unboxing works only on a boxed bool; any other payload throws InvalidCastException.
            _isDebugBuild = (bool) someObject;

            // Hides the debug elements once, the same way SetState hides them; because SetState
            // skips these keys in non-debug builds, later ShowAllElements calls leave them hidden.
            if (!_isDebugBuild)
            {
                foreach (var debugElement in _hudElementsForDebug.Values)
                {
                    debugElement.interactable = false;
                    debugElement.alpha = 0;
                    debugElement.blocksRaycasts = false;
                }
            }
        }

        private void ShowAllElements(object someObject)
        {
            // Walks only _hudElements, so PlayersTableServiceButtons is never changed here.
            foreach (EHudControllerElement hudElementKey in _hudElements.Keys)
            {
                SetState(hudElementKey, true);
            }
        }

        private void HideAllElements(object someObject)
        {
            foreach (EHudControllerElement hudElementKey in _hudElements.Keys)
            {
                SetState(hudElementKey, false);
            }
        }

        private void ActivateHudRoot(object someObject)
        {
            _hudParent.SetActive(true);
        }
        
        private void DeactivateHudRoot(object someObject)
        {
            _hudParent.SetActive(false);
        }

        private void SetElementState(object someObject)
        {
            // Payload is a boxed KeyValuePair of element and visibility; for example (JumpButton,
            // false) hides the jump button.
            var hudElementStateKeyPair = (KeyValuePair<EHudControllerElement, bool>) someObject;
            
            SetState(hudElementStateKeyPair.Key, hudElementStateKeyPair.Value);
        }

        private void SetState(EHudControllerElement elementName, bool state)
        {
            // An unknown key throws instead of being ignored, so a request for an unmapped element
            // fails at once.
            if (!_hudElements.ContainsKey(elementName))
            {
                throw new Exception($"Error. Such element {elementName} don't exist.");
            }

            // Same as _isDebugBuild || !_hudElementsForDebug.ContainsKey(elementName): in a
            // non-debug build a request for PlayersTableButton is dropped without error, so it
            // stays hidden.
            if (_isDebugBuild
                || !_isDebugBuild && !_hudElementsForDebug.ContainsKey(elementName))
            {
                _hudElements[elementName].interactable = state;
                // The three properties change together so that a hidden element is neither drawn
                // nor catches touches meant for elements under it.
                _hudElements[elementName].alpha = state ? 1 : 0;
                _hudElements[elementName].blocksRaycasts = state;
            }
        }

        private void SetElementAnchors(object someObject)
        {
            // The inner pair carries anchorMin as its key and anchorMax as its value; for example
            // (Radar, ((1,1),(1,1))) pins both radar anchors to the top-right corner.
            var hudElementPositionKeyPair = (KeyValuePair<EHudControllerElement, KeyValuePair<Vector2, Vector2>>) someObject;
            var hudElementKey = hudElementPositionKeyPair.Key;
            var anchorMin = hudElementPositionKeyPair.Value.Key;
            var anchorMax = hudElementPositionKeyPair.Value.Value;
            
            if (!_hudElements.ContainsKey(hudElementKey))
            {
                throw new Exception($"Error. Such element {hudElementKey} doesn't exist.");
            }

            // The cast throws InvalidCastException if the element's transform is not a
            // RectTransform.
            var rectTransform = (RectTransform) _hudElements[hudElementKey].transform;
            
            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;
        }
        
        private void SetElementAnchoredPosition(object someObject)
        {
            var hudElementPositionKeyPair = (KeyValuePair<EHudControllerElement, Vector2>) someObject;
            var hudElementKey = hudElementPositionKeyPair.Key;
            var newAnchoredPosition = hudElementPositionKeyPair.Value;
            
            if (!_hudElements.ContainsKey(hudElementKey))
            {
                throw new Exception($"Error. Such element {hudElementKey} doesn't exist.");
            }

            var rectTransform = (RectTransform) _hudElements[hudElementKey].transform;
            
            // The position is measured from the anchor reference point set by SetElementAnchors,
            // so the same vector lands in different screen places under different anchors.
            rectTransform.anchoredPosition = newAnchoredPosition;
        }

        public void OnDestroy()
        {
            // Null-conditional because BinderInitialize may never have run on this object.
            _binder?.Dispose();
        }
    }
}
