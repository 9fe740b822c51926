/*
 * Shows or hides the search-game panel at once on binder events. It sets alpha, interactivity and
 * raycast blocking together, so a hidden panel is invisible and lets clicks reach the UI beneath
 * it. The binder is disposed when the object is destroyed.
 */
using GameCore.Lobby.SearchGame.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.SearchGame.Views
{
    public class SerachGameView : MonoBehaviour, IView<ESerchGameLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        private IBinder<ESerchGameLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<ESerchGameLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESerchGameLogicUnit.Open, Open);
            _binder.AddListenerObject(ESerchGameLogicUnit.Close, Close);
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

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
