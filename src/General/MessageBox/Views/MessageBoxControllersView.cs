/*
 * Unity view for the message box that maps binder events to UI changes and turns button clicks
 * into binder events. Text setters, action button visibility, Show and Hide are registered as
 * listeners. Each button click raises its event and then hides the box itself, so the box closes
 * whether or not the logic side reacts. The binder is disposed when the GameObject is destroyed.
 */
using General.MessageBox.Data;
using General.MessageBox.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace General.MessageBox.Views
{
    public class MessageBoxControllerView : MonoBehaviour, IView<EMessageBoxLogicUnit>
    {
        /// <summary>
        /// Root object toggled by Show and Hide; this and the other serialized references must be
        /// assigned in the inspector.
        /// </summary>
        [SerializeField] private GameObject _messageBox;
        [SerializeField] private Button _actionButton;
        [SerializeField] private Button _cancelButton;
        /// <summary>
        /// The close button raises the same CancelButtonPressed event as cancel, so both give a
        /// request box a false answer.
        /// </summary>
        [SerializeField] private Button _closeButton;
        [SerializeField] private Text _captionText;
        [SerializeField] private Text _messageText;
        [SerializeField] private Text _cancelButtonText;
        [SerializeField] private Text _actionButtonText;

        private IBinder<EMessageBoxLogicUnit> _binder;

        public void BinderInitialize(IBinder<EMessageBoxLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMessageBoxLogicUnit.SetMessageData, SetMessageData);
            _binder.AddListenerObject(EMessageBoxLogicUnit.SetRequestMessageData, SetRequestMessageData);
            _binder.AddListenerObject(EMessageBoxLogicUnit.SetActionButtonState, SetActionButtonState);
            _binder.AddListenerObject(EMessageBoxLogicUnit.Show, Show);
            _binder.AddListenerObject(EMessageBoxLogicUnit.Hide, Hide);

            // The event is raised before hiding, so its listeners run while the box is still
            // active.
            _actionButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMessageBoxLogicUnit.ActionButtonPressed);
                Hide(null);
            });
            _cancelButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMessageBoxLogicUnit.CancelButtonPressed);
                Hide(null);
            });
            _closeButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMessageBoxLogicUnit.CancelButtonPressed);
                Hide(null);
            });
        }

        private void SetMessageData(object someObject)
        {
            // The cast is unchecked, so the payload must be a MessageBoxInfo. The action label is
            // left as it was, since plain boxes hide that button.
            var info = (MessageBoxInfo)someObject;
            _captionText.text = info.Caption;
            _messageText.text = info.Message;
            _cancelButtonText.text = info.CancelButtonText;
        }
        
        private void SetRequestMessageData(object someObject)
        {
            var info = (MessageBoxRequestInfo)someObject;
            _captionText.text = info.Caption;
            _messageText.text = info.Message;
            _cancelButtonText.text = info.CancelButtonText;
            _actionButtonText.text = info.ActionButtonText;
        }
        
        private void SetActionButtonState(object someObject)
        {
            // The payload must be a boxed bool; true shows the action button and false hides it.
            _actionButton.gameObject.SetActive((bool)someObject);
        }

        private void Show(object someObject)
        {
            _messageBox.SetActive(true);
            // Moving the box to the last sibling makes Unity UI draw it over its siblings.
            _messageBox.transform.SetAsLastSibling();
        }

        /// <summary>
        /// The argument is ignored, which lets the click handlers call this with null.
        /// </summary>
        private void Hide(object someObject)
        {
            _messageBox.SetActive(false);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
