/*
 * Unity view for the login form. A button press sends the current input text to the binder, and
 * controller events set the error text, the button's and input field's interactable flags, and the
 * input text. Each call to BinderInitialize adds another click listener, so calling it twice would
 * send every press twice. OnDestroy disposes the binder.
 */
using GameCore.Login.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Login.Views
{
    public class LoginControllerView : MonoBehaviour, IView<ELoginLogicUnit>
    {
        // Private
        
        [SerializeField] private InputField _nicknameInputField;
        [SerializeField] private Button _loginButton;
        [SerializeField] private Text _errorText;

        private IBinder<ELoginLogicUnit> _binder;
        

        // Public API
        
        public void BinderInitialize(IBinder<ELoginLogicUnit> binder)
        {
            _binder = binder;
            
            _loginButton
                .onClick
                .AddListener(() =>
                {
                    // Sends the text exactly as typed, with no trimming, so spaces reach the
                    // validator and fail its character check.
                    _binder.InvokeEvent(
                        ELoginLogicUnit.LoginButtonPress,
                        _nicknameInputField.text
                    );
                });
            
            _binder.AddListenerObject(ELoginLogicUnit.ShowErrorText, ShowErrorText);
            _binder.AddListenerObject(ELoginLogicUnit.HideErrorText, HideErrorText);
            _binder.AddListenerObject(ELoginLogicUnit.LoginButtonSetState, LoginButtonSetState);
            _binder.AddListenerObject(ELoginLogicUnit.NicknameInputFieldSetState, NicknameInputFieldSetState);
            _binder.AddListenerObject(ELoginLogicUnit.NicknameInputFieldSetText, NicknameInputFieldSetText);
        }


        // Private

        private void ShowErrorText(object someObject)
        {
            // A non-string payload throws InvalidCastException; null clears the text.
            var error = (string) someObject;
            _errorText.text = error;
        }

        private void HideErrorText(object someObject)
        {
            // Ignores its payload and always clears the label.
            _errorText.text = string.Empty;
        }

        private void LoginButtonSetState(object someObject)
        {
            // Unboxing requires a bool payload; null throws NullReferenceException.
            var state = (bool)someObject;
            _loginButton.interactable = state;
        }

        private void NicknameInputFieldSetState(object someObject)
        {
            var state = (bool)someObject;
            _nicknameInputField.interactable = state;
        }

        private void NicknameInputFieldSetText(object someObject)
        {
            _nicknameInputField.text = (string) someObject;
        }

        public void OnDestroy()
        {
            // The null-conditional covers an object destroyed before BinderInitialize ever ran.
            _binder?.Dispose();
        }
        
        // End
    }
}
