/*
 * Binds the lobby tab bar to the binder. Each configured window button sends its window type, and
 * each placeholder button sends a plain press event. The view shows or hides the whole bar through
 * its CanvasGroup, and it disables the button of the selected window type while enabling the rest.
 */
using System;
using GameCore.Lobby.LobbyWindows.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameCore.Lobby.LobbyWindows.Views
{
    public class LobbyWindowsView : MonoBehaviour, IView<ELobbyWindowsLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private LobbyWindowButton[] _windowButtons;
        [SerializeField] private Button[] _commingSoonButtons;

        private IBinder<ELobbyWindowsLogicUnit> _binder;

        public void BinderInitialize(IBinder<ELobbyWindowsLogicUnit> binder)
        {
            _binder = binder;

            foreach (LobbyWindowButton lobbyWindowButton in _windowButtons)
            {
                // Each lambda captures its own loop variable, so every button reports its own
                // window type.
                lobbyWindowButton.Button.onClick.AddListener(() => _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButtonPressed, lobbyWindowButton.LobbyWindowType));
            }
            foreach (Button commingSoon in _commingSoonButtons)
            {
                commingSoon.onClick.AddListener(()=>_binder.InvokeEvent(ELobbyWindowsLogicUnit.CommingSoonPressed));
            }

            _binder.AddListenerObject(ELobbyWindowsLogicUnit.SelectButton, SelectButton);
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.Open, Open);
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.Close, Close);
        }

        private void Open(object someObject)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }
        
        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }
        
        /// <summary>
        /// Any button whose type matches is disabled, so the current tab cannot be pressed again.
        /// If no button has that type, all of them become clickable.
        /// </summary>
        private void SelectButton(object someObject)
        {
            var lobbyWindowType = (GameCore.Lobby.Enums.ELobbyWindowType) someObject;

            foreach (LobbyWindowButton lobbyWindowButton in _windowButtons)
            {
                lobbyWindowButton.Button.interactable = lobbyWindowButton.LobbyWindowType != lobbyWindowType;
            }
        }
        
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }

    /// <summary>
    /// Pairs a window type with its button so the mapping can be edited in the Inspector.
    /// </summary>
    [Serializable]
    public class LobbyWindowButton
    {
        public GameCore.Lobby.Enums.ELobbyWindowType LobbyWindowType;
        public Button Button;
    }
}
