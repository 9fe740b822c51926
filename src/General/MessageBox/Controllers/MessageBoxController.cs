/*
 * Drives a modal message box through a binder. ShowMessage and ShowRequestMessage store the
 * caller's callback, push the text to the view and show it. Button events coming back from the
 * view then fire the stored callback. A plain message only reports that it closed, while a request
 * reports true for the action button and false for cancel. Each callback is cleared after it
 * fires, and Close drops pending callbacks without firing them.
 */
using System;
using General.AudioController.Interfaces;
using General.MessageBox.Data;
using General.MessageBox.Enums;
using General.MessageBox.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace General.MessageBox.Controllers
{
    public class MessageBoxController : IMessageBox, ILogic<EMessageBoxLogicUnit>
    {
        private const string ClickSound = "click";
        
        private readonly IAudioController _audioController;

        private IBinder<EMessageBoxLogicUnit> _binder;
        private Action _onClose;
        private Action<bool> _onRequestClose;

        public MessageBoxController(IAudioController audioController)
        {
            _audioController = audioController;
        }
        
        public void BinderInitialize(IBinder<EMessageBoxLogicUnit> binder)
        {
            // Binding must happen before ShowMessage, ShowRequestMessage or Close, since all three
            // call into _binder.
            _binder = binder;
            // Cancel serves both kinds of box: it fires the plain close callback and reports false
            // to a request callback, clearing each so that a repeated press does nothing.
            _binder.AddListenerObject(EMessageBoxLogicUnit.CancelButtonPressed, _ =>
            {
                _audioController.PlayOneSound(ClickSound);
                _onClose?.Invoke();
                _onClose = null;
                _onRequestClose?.Invoke(false);
                _onRequestClose = null;
            });
            // The action button only answers a request: it reports true and leaves the plain close
            // callback untouched.
            _binder.AddListenerObject(EMessageBoxLogicUnit.ActionButtonPressed, _ =>
            {
                _audioController.PlayOneSound(ClickSound);
                _onRequestClose?.Invoke(true);
                _onRequestClose = null;
            });
        }

        public void ShowMessage(string caption, string message, Action onClose, string cancelButtonText)
        {
            _onClose = onClose;
            var info = new MessageBoxInfo(caption, message, cancelButtonText);
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetMessageData, info);
            // Plain messages hide the action button, which leaves cancel as the only choice.
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetActionButtonState, false);
            _binder.InvokeEvent(EMessageBoxLogicUnit.Show);
        }

        public void ShowRequestMessage(string caption, string message, Action<bool> onClose, string actionButtonText, string cancelButtonText)
        {
            _onRequestClose = onClose;
            var info = new MessageBoxRequestInfo(caption, message, cancelButtonText, actionButtonText);
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetRequestMessageData, info);
            // Requests show the action button so the user can accept or cancel.
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetActionButtonState, true);
            _binder.InvokeEvent(EMessageBoxLogicUnit.Show);
        }

        public void Close()
        {
            // Pending callbacks are discarded without being invoked, and only then is the box
            // hidden.
            _onClose = null;
            _onRequestClose = null;
            _binder.InvokeEvent(EMessageBoxLogicUnit.Hide);
        }
    }
}
