/*
 * Connects the general settings UI to the binder. Button clicks, nickname edits and slider moves
 * are sent out as logic-unit events. Incoming events set the field text, the error label, the
 * slider positions and the page's visibility. The sliders and the input field report raw values,
 * leaving rounding, validation and storage to the listeners on the other side. Open and Close
 * switch the CanvasGroup at once, with no fade.
 */
using General.SettingsWindow.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SettingsGeneralView : MonoBehaviour, IView<ESettingsGeneralLogicUnit>
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _nicknameChangeButton;
        [SerializeField] private Button _openButton;
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private InputField _nicknameInputField;
        [SerializeField] private Slider _musicVolumeSlider;
        [SerializeField] private Slider _soundsVolumeSlider;
        [SerializeField] private Text _nicknameErrorText;

        private IBinder<ESettingsGeneralLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<ESettingsGeneralLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESettingsGeneralLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetNicknameInputText, SetNicknameInputText);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetNicknameErrorText, SetNicknameErrorText);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeSoundsVolume, ChangeSoundsVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeMusicVolume, ChangeMusicVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetFocusInputField, SetFocusInputField);
            
            _openButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.OpenButtonPressed, null);
            });
            
            _closeButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.CloseButtonPressed, null);
            });
            
            _nicknameChangeButton.onClick.AddListener(() =>
            {
                // Sends the field's current text, so pressing the button without editing still
                // sends a change request.
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeNicknamePressed, _nicknameInputField.text);
            });
            
            // Fires when editing ends and sends the text whether or not it was changed.
            _nicknameInputField.onEndEdit.AddListener(newNickname =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.EndEditNickname, newNickname);
            });
            
            _soundsVolumeSlider.onValueChanged.AddListener(value =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeSoundsVolume, value);
            });
            
            _musicVolumeSlider.onValueChanged.AddListener(value =>
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeMusicVolume, value);
            });
        }

        private void SetFocusInputField(object someObject)
        {
            // Skipping this when the field is already focused avoids re-selecting a field the
            // player is typing in.
            if (!_nicknameInputField.isFocused)
            {
                _nicknameInputField.Select();
                _nicknameInputField.ActivateInputField();
            }
        }
        
        private void ChangeMusicVolume(object someObject)
        {
            // Setting a slider's value from code also raises its onValueChanged when the value
            // differs, which sends the value back out under the same logic unit.
            _musicVolumeSlider.value = (float) someObject;
        }

        private void ChangeSoundsVolume(object someObject)
        {
            _soundsVolumeSlider.value = (float) someObject;
        }

        private void SetNicknameInputText(object someObject)
        {            
            _nicknameInputField.text = (string) someObject;
        }

        private void SetNicknameErrorText(object someObject)
        {            
            var errorMessage = (string) someObject;
            _nicknameErrorText.text = errorMessage;
            // An empty or null message hides the label entirely rather than showing a blank line.
            _nicknameErrorText.gameObject.SetActive(!string.IsNullOrEmpty(errorMessage));
        }
        
        private void Open(object someObject)
        {
            // Interactable and blocksRaycasts are toggled together with alpha so that the hidden
            // page neither shows nor catches clicks.
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup.alpha = 1;
        }

        private void Close(object someObject)
        {
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.alpha = 0;
        }

        public void OnDestroy()
        {
            // The null-conditional is needed because BinderInitialize may never have been called.
            _binder?.Dispose();
        }
    }
}
