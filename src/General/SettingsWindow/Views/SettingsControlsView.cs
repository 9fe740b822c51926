/*
 * Shows the controls settings page and forwards its button clicks to the binder as logic-unit
 * events with null payloads. Show and close requests from the binder start a fade on a
 * CanvasGroupFader, which Update advances every frame. The two layout buttons are kept in a map
 * built in Awake, so SelectButton can disable the button of the active layout and enable the
 * other.
 */
using System.Collections.Generic;
using General.SettingsWindow.Enums;
using GameCore.Game.Enums;
using MVC.Interfaces;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SettingsControlsView : MonoBehaviour, IView<ESettingsControlsLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _defaultLayoutButton;
        [SerializeField] private Button _alternateLayoutButton;

        private CanvasGroupFader _canvasGroupFader;
        /// <summary>
        /// Built in Awake, so SelectButton relies on Awake having run.
        /// </summary>
        private IDictionary<EGameUiLayoutMode, Button> _buttons;
        
        private IBinder<ESettingsControlsLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESettingsControlsLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerObject(ESettingsControlsLogicUnit.Show, Show);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.SelectButton, SelectButton);
            
            // Each click only forwards a logic unit; navigation and layout decisions are left to
            // whoever listens on the binder.
            _openButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.OpenButtonPressed, null);
            });
            
            _backButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.BackButtonPressed, null);
            });
            
            _closeButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.CloseButtonPressed, null);
            });

            _defaultLayoutButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.DefaultLayoutButtonPressed, null);
            });
            
            _alternateLayoutButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsControlsLogicUnit.AlternateLayoutButtonPressed, null);
            });
        }
        
        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
            _buttons = new Dictionary<EGameUiLayoutMode, Button>();
            _buttons.Add(EGameUiLayoutMode.UiLayoutDefault, _defaultLayoutButton);
            _buttons.Add(EGameUiLayoutMode.UiLayoutAlternate, _alternateLayoutButton);
        }
        
        private void SelectButton(object someObject)
        {
            // The payload must be a boxed EGameUiLayoutMode. For UiLayoutAlternate, the alternate
            // button is disabled and the default one enabled, so the active layout cannot be
            // chosen again. A mode that is not in the map enables both buttons.
            EGameUiLayoutMode uiLayoutMode = (EGameUiLayoutMode) someObject;
            
            foreach (var mode in _buttons.Keys)
            {
                if (mode == uiLayoutMode)
                {
                    _buttons[mode].interactable = false;
                }
                else
                {
                    _buttons[mode].interactable = true;
                }
            }
        }
        
        private void Show(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void Close(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }
        
        private void Update()
        {
            // The fade only progresses while this component receives Update calls, so disabling
            // the component freezes any running fade.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            // The null-conditional is needed because the binder is set only by BinderInitialize,
            // which may never have run.
            _binder?.Dispose();
        }
    }
}
