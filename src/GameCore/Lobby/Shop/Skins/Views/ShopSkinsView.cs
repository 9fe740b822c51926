/*
 * Shop panel that talks to its controller only through the shared binder. It forwards its restore,
 * bank and close clicks as events with no payload. It handles events that show or hide the panel,
 * reparent spawned skin entries and models, and toggle the restore button. The panel is shown and
 * hidden through the CanvasGroup's alpha, interactivity and raycast blocking instead of
 * deactivating the GameObject.
 */
using GameCore.Lobby.Shop.Skins.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.Shop.Skins.Views
{
    public class ShopSkinsView : Photon.MonoBehaviour, IView<EShopSkinsLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;
        [SerializeField]
        private Button _restoreButton;
        [SerializeField]
        private Button _openBankButton;
        [SerializeField]
        private Button _closeBankButton;
        [SerializeField]
        private Transform _skinsParent;
        [SerializeField]
        private Transform _skinModelParent;

        private IBinder<EShopSkinsLogicUnit> _binder;

        public void BinderInitialize(IBinder<EShopSkinsLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EShopSkinsLogicUnit.Open, Open);
            _binder.AddListenerObject(EShopSkinsLogicUnit.Close, Close);
            _binder.AddListenerObject(EShopSkinsLogicUnit.AttachSkinView, AttachSkinView);
            _binder.AddListenerObject(EShopSkinsLogicUnit.AttachSkinModel, AttachSkinModel);
            _binder.AddListenerObject(EShopSkinsLogicUnit.RestoreButtonEnable, RestoreButtonEnable);

            _restoreButton.onClick.AddListener(() => _binder.InvokeEvent(EShopSkinsLogicUnit.RestorePurchasesPressed));
            _openBankButton.onClick.AddListener(() => _binder.InvokeEvent(EShopSkinsLogicUnit.OpenBankButtonPressed));
            _closeBankButton.onClick.AddListener(() => _binder.InvokeEvent(EShopSkinsLogicUnit.CloseButtonPressed));
        }

        private void AttachSkinModel(object someObject)
        {
            // The payload must be a Transform, as the controller sends the model's transform.
            Transform skinModel = (Transform) someObject;
            skinModel.SetParent(_skinModelParent);
            skinModel.transform.localScale = Vector3.one;
            // Local position is set to (1, 1, 1) under the model parent; scale is reset to one and
            // rotation to identity.
            skinModel.transform.localPosition = Vector3.one;
            skinModel.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        private void AttachSkinView(object someObject)
        {
            Transform skinView = (Transform) someObject;
            skinView.SetParent(_skinsParent);
            // SetParent keeps world position and scale by default, so scale is reset to one to
            // undo that.
            skinView.transform.localScale = Vector3.one;
        }

        private void RestoreButtonEnable(object someObject)
        {
            // The payload is the bool sent by the controller's Show.
            _restoreButton.gameObject.SetActive((bool)someObject);
        }

        public void OnDestroy()
        {
            // The null check covers a view destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }

        private void Open(object someObject)
        {
            // Full opacity, accepting input and blocking raycasts to whatever is behind the panel.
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
    }
}
