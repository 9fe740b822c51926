/*
 * Fades a canvas group in and out when the controller raises Show and Close. The fader is built in
 * Awake and ticked in every Update. Show and Close only start a fade, and the per-frame ticks run
 * it.
 */
using GameCore.Lobby.PurchaseInProgress.Enums;
using MVC.Interfaces;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.PurchaseInProgress.Views
{
    public class PurchaseInProgressView : MonoBehaviour, IView<EPurchaseInProgressLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        
        private IBinder<EPurchaseInProgressLogicUnit> _binder;
        private CanvasGroupFader _canvasGroupFader;

        private void Awake()
        {
            // Built in Awake so it exists before Update or any binder event uses it.
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        public void BinderInitialize(IBinder<EPurchaseInProgressLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EPurchaseInProgressLogicUnit.Show, Show);
            _binder.AddListenerObject(EPurchaseInProgressLogicUnit.Close, Close);
        }

        private void Update()
        {
            // Advances the fader by the time elapsed since the last frame.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        private void Show(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void Close(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
