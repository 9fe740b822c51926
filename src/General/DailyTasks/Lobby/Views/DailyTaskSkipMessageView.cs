/*
 * Displays the daily task skip dialog. The binder's Show event fills the texts, prices, icons,
 * Apply button state and price block from the window data and makes the dialog visible, and Close
 * hides it. Visibility is switched through the canvas group's alpha and raycast blocking, so the
 * hidden dialog stays active but takes no clicks. Button clicks are forwarded to the controller as
 * binder events without a payload.
 */
using General.DailyTasks.Lobby.Data;
using General.DailyTasks.Lobby.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace General.DailyTasks.Lobby.Views
{
    public class DailyTaskSkipMessageView : MonoBehaviour, IView<EDailyTaskSkipMessageLogicUnit>
    {
        [SerializeField]
        private Button _buttonApply;
        
        [SerializeField]
        private Button _buttonCancel;
        
        [SerializeField]
        private Text _textMessageTitle;
        
        [SerializeField]
        private Text _textComplitedMessage;
        
        [SerializeField]
        private Text _textComplitedPrice;
        
        [SerializeField]
        private Text _textSkipPrice;
        
        [SerializeField]
        private Text _textSkipMessage;
        
        [SerializeField]
        private Image _imageCurrencySkip;
        
        [SerializeField]
        private Image _imageCurrencyComplited;
        
        [SerializeField]
        private GameObject _gameObjectSkip;
        
        [SerializeField]
        private CanvasGroup _canvasGroup;
        
        private IBinder<EDailyTaskSkipMessageLogicUnit> _binder;

        /// <summary>
        /// Must run before the dialog is used, since the buttons and events are wired here.
        /// </summary>
        public void BinderInitialize(IBinder<EDailyTaskSkipMessageLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.Show, Show);
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.Close, Close);

            _buttonApply.onClick.AddListener(() => { _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.ButtonApplyPress, null); });
            _buttonCancel.onClick.AddListener(() => { _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.ButtonCancelPress, null); });
        }

        private void Show(object someObject)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
            
            // The payload is cast with as, so anything other than window data reaches
            // SetWindowData as null.
            SetWindowData(someObject as DailyTaskSkipMessageWindowData);
        }

        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }

        private void SetWindowData(DailyTaskSkipMessageWindowData windowData)
        {
            _textMessageTitle.text = windowData.Message;
            _textSkipMessage.text = windowData.MessageSkip;
            _textComplitedMessage.text = windowData.MessageComplited;
            _textSkipPrice.text = PriceToString(windowData.PriceSkip);
            _textComplitedPrice.text = PriceToString(windowData.PriceComplited);
            
            _imageCurrencySkip.sprite = windowData.SpriteSkipIcon;
            _imageCurrencyComplited.sprite = windowData.SpriteComplitedIcon;
            
            _buttonApply.interactable = windowData.ButtonApplyEnable;
            _gameObjectSkip.SetActive(windowData.IsShowSkipPrice);
        }
        
        private string PriceToString(int price)
        {
            // The space is a literal gap before the last three digits, e.g. 12345 becomes "12
            // 345".
            return price.ToString("# ##0");
        }

        public void OnDestroy()
        {
            // Disposes the binder this view was handed, if any, when the object is destroyed.
            _binder?.Dispose();
        }
    }
}
