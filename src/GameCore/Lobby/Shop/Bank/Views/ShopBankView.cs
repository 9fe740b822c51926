/*
 * Shows the bank window and hosts the purchase tiles, with no logic of its own. Its two buttons
 * only raise binder events, while the binder's open, close and attach events drive what it
 * displays and where tiles go.
 */
using GameCore.Lobby.Shop.Bank.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.Shop.Bank.Views
{
    public class ShopBankView : Photon.MonoBehaviour, IView<EShopBankLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;

        [SerializeField]
        private Button _openSkinsButton;

        [SerializeField]
        private Button _closeBankButton;

        [SerializeField]
        private Transform _iapsParent;

        private IBinder<EShopBankLogicUnit> _binder;

        /// <summary>
        /// Must run before any tile is attached or the window is opened, since those arrive as
        /// binder events registered here.
        /// </summary>
        public void BinderInitialize(IBinder<EShopBankLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EShopBankLogicUnit.Open, Open);
            _binder.AddListenerObject(EShopBankLogicUnit.Close, Close);
            _binder.AddListenerObject(EShopBankLogicUnit.AttachView, AttachView);

            _openSkinsButton.onClick.AddListener(() =>
                                                 {
                                                     _binder.InvokeEvent(EShopBankLogicUnit.OpenSkinsButtonPressed);
                                                 });

            _closeBankButton.onClick.AddListener(() =>
                                                 {
                                                     _binder.InvokeEvent(EShopBankLogicUnit.CloseButtonPressed);
                                                 });
        }

        private void AttachView(object someObject)
        {
            // The payload must be a Transform; anything else throws an invalid cast.
            var iapView = (Transform)someObject;
            iapView.SetParent(_iapsParent);
            // Scale is reset because reparenting keeps the world scale, which under a scaled
            // canvas would leave a local scale other than one.
            iapView.transform.localScale = Vector3.one;
        }

        #region Destroy

        public void OnDestroy()
        {
            _binder?.Dispose();
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Visibility is switched through the canvas group, so the object stays active while a
        /// hidden window neither shows nor takes clicks.
        /// </summary>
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
        #endregion
    }
}
