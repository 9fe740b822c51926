/*
 * Unity view of the item award window that reacts to Show and Close events from the binder and
 * turns button clicks into ButtonSelectPress and ButtonClosePress events. Showing and hiding only
 * change the CanvasGroup, so the GameObject stays active and can still run the resizing coroutine.
 * Show fills the window from an ItemAwardWindowData, switches between the skin and currency image
 * groups, and then resizes the window frame around its content one frame later.
 */
using System.Collections;
using GameCore.Lobby.ItemAwardWindow.Data;
using GameCore.Lobby.ItemAwardWindow.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.ItemAwardWindow.Views
{
    public class ItemAwardWindowView : MonoBehaviour, IView<EItemAwardWindowLogicUnity>
    {
        /// <summary>
        /// Extra width and height, in UI units, added to the content size when the window frame is
        /// resized.
        /// </summary>
        private const float Margin = 40;

        [SerializeField] private Text _textTitle;
        [SerializeField] private Text _textButton;
        [SerializeField] private Text _textCaption;

        [SerializeField] private Image _imageSkin;
        [SerializeField] private Image _imageCurrency;

        [SerializeField] private Button _buttonSelect;
        [SerializeField] private Button _buttonClose;

        [SerializeField] private GameObject _gameObjectSkin;
        [SerializeField] private GameObject _gameObjectCurrency;


        [SerializeField] private CanvasGroup _canvasGroup;

        [SerializeField] private RectTransform _rectWindow;
        [SerializeField] private RectTransform _rectContent;


        private IBinder<EItemAwardWindowLogicUnity> _binder;

        public void BinderInitialize(IBinder<EItemAwardWindowLogicUnity> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EItemAwardWindowLogicUnity.Show, Show);
            _binder.AddListenerObject(EItemAwardWindowLogicUnity.Close, Close);


            _buttonSelect.onClick.AddListener(() => { _binder.InvokeEvent(EItemAwardWindowLogicUnity.ButtonSelectPress, null); });

            _buttonClose.onClick.AddListener(() => { _binder.InvokeEvent(EItemAwardWindowLogicUnity.ButtonClosePress, null); });
        }

        private void Show(object someObject)
        {
            _canvasGroup.alpha = 1f;
            // Raycasts are blocked only while the window is visible, so the hidden window does not
            // take clicks meant for the UI behind it.
            _canvasGroup.blocksRaycasts = true;

            // The event object is cast with as, so it must be an ItemAwardWindowData for the
            // window to fill in.
            SetWindowData(someObject as ItemAwardWindowData);
        }

        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0f;
            _canvasGroup.blocksRaycasts = false;
        }


        private void SetWindowData(ItemAwardWindowData data)
        {
            // Only the two known content types change which image group is active. Any other type
            // leaves both groups as they were.
            switch (data.ContentType)
            {
                case EItemAwardContentType.Currency:
                    SetWindowCurrency(data);
                    break;
                case EItemAwardContentType.Skin:
                    SetWindowSkin(data);
                    break;
            }

            _textTitle.text = data.Title;
            _textButton.text = data.ButtonText;
            SetCaption(data.Caption);

            AlignWindow();
        }

        private void SetWindowSkin(ItemAwardWindowData data)
        {
            _gameObjectSkin.SetActive(true);
            _gameObjectCurrency.SetActive(false);
            _imageSkin.sprite = data.Sprite;
        }

        private void SetWindowCurrency(ItemAwardWindowData data)
        {
            _gameObjectSkin.SetActive(false);
            _gameObjectCurrency.SetActive(true);
            _imageCurrency.sprite = data.Sprite;
        }

        private void SetCaption(string caption)
        {
            if (!string.IsNullOrEmpty(caption))
            {
                _textCaption.text = caption;
                _textCaption.gameObject.SetActive(true);
            }
            else
            {
                _textCaption.gameObject.SetActive(false);
            }
        }

        private void AlignWindow()
        {
            StartCoroutine(AlignWindowInternal());
        }

        private IEnumerator AlignWindowInternal()
        {
            // Waits one frame so the layout has updated the content rect with the new texts and
            // caption. Example: content 300 by 200 gives a window size delta of 340 by 240.
            yield return null;
            var rect = _rectContent.rect;
            _rectWindow.sizeDelta = new Vector2(rect.width + Margin, rect.height + Margin);
        }

        public void OnDestroy()
        {
            if (_binder == null)
            {
                return;
            }

            _binder?.Dispose();
        }
    }
}
