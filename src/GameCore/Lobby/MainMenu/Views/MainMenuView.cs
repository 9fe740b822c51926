/*
 * Main menu view. It fades its CanvasGroup in and out on show and close events, relays clicks on
 * the battle and bank buttons to the binder, and applies the battle button state it receives. The
 * fader is created in Awake and advanced from Update with the frame's deltaTime, so a fade starts
 * on one event and then progresses over the following frames. The binder is disposed when the
 * object is destroyed.
 */
using GameCore.Lobby.MainMenu.Enums;
using MVC.Interfaces;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.MainMenu.Views
{
    public class MainMenuView : MonoBehaviour, IView<EMainMenuLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _battleGameButton;
        [SerializeField] private Button _bankShowButton;
        
        private IBinder<EMainMenuLogicUnit> _binder;
        private CanvasGroupFader _canvasGroupFader;
        
        private void Awake()
        {
            // The fader must exist before any show or close event arrives, because those listeners
            // call it without a null check.
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }
        
        public void BinderInitialize(IBinder<EMainMenuLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerObject(EMainMenuLogicUnit.CloseWindow, CloseWindow);
            _binder.AddListenerObject(EMainMenuLogicUnit.ShowWindow, ShowWindow);
            _binder.AddListenerObject(EMainMenuLogicUnit.SetBattleButtonState, SetBattleButtonState);
            
            _battleGameButton.onClick.AddListener(()=>_binder.InvokeEvent(EMainMenuLogicUnit.BattleButtonPressed));
            _bankShowButton.onClick.AddListener(()=>_binder.InvokeEvent(EMainMenuLogicUnit.BankShowPressed));
        }

        private void ShowWindow(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void CloseWindow(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }
        
        private void SetBattleButtonState(object someObject)
        {
            // A payload that is not a boxed bool makes this cast throw.
            var state = (bool) someObject;
            _battleGameButton.interactable = state;
        }

        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
