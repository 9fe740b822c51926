/*
 * Mediates between the general settings view and stored player data. It loads music volume, sound
 * volume and nickname from SharedData into the view, writes slider changes and validated nicknames
 * back, and saves them. It also moves the window state machine when the open or close button is
 * pressed. All traffic with the view goes through the binder as logic-unit events carrying boxed
 * payloads. BinderInitialize has to run before Initialize, Show or Close, because they invoke
 * events on the binder it stores, and SetFsmStates has to run before the open and close buttons
 * are used.
 */
using System;
using General.AnalyticsEvents.Interfaces;
using General.AudioController.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Login.Interfaces;
using GameCore.Shared;
using MVC.Interfaces;

namespace General.SettingsWindow.Controllers
{
    public class SettingsGeneralController<TWindowType> : ISettingsGeneralController<TWindowType>
        where TWindowType : struct
    {
        private const string ClickSound = "click";

        private readonly IWindowFSM<TWindowType> _windowFsm;
        private readonly INicknameValidator _nicknameValidator;
        private readonly SharedData _sharedData;
        private readonly IAudioController _audioController;
        private readonly IAnalyticsEvents _analyticsEvents;

        /// <summary>
        /// These are the targets for the open and close buttons; until SetFsmStates is called they
        /// hold default(TWindowType).
        /// </summary>
        private TWindowType _openFsmState;
        private TWindowType _closeFsmState;

        private IBinder<ESettingsGeneralLogicUnit> _binder;

        public SettingsGeneralController(
            IWindowFSM<TWindowType> windowFsm, 
            INicknameValidator nicknameValidator,
            SharedData sharedData,
            IAudioController audioController,
            IAnalyticsEvents analyticsEvents)
        {
            _windowFsm = windowFsm;
            _nicknameValidator = nicknameValidator;
            _sharedData = sharedData;
            _audioController = audioController;
            _analyticsEvents = analyticsEvents;
        }

        /// <summary>
        /// Pushes the stored volumes to the view through the same ChangeMusicVolume and
        /// ChangeSoundsVolume units the view uses to report slider moves, then fills the nickname
        /// field with the stored nickname.
        /// </summary>
        public void Initialize()
        {
            SetMusicVolume(_sharedData.MusicVolume);
            SetSoundsVolume(_sharedData.SoundVolume);
            
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameInputText, _sharedData.PlayerNickname);
        }

        public void BinderInitialize(IBinder<ESettingsGeneralLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESettingsGeneralLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeNicknamePressed, ChangeNicknamePressed);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeMusicVolume, ChangeMusicVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeSoundsVolume, ChangeSoundsVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.EndEditNickname, EndEditNickname);
        }

        private void ChangeSoundsVolume(object someObject)
        {
            // The boxed payload must be a float; it is rounded to two decimals before saving, so a
            // slider value of 0.456 is stored as 0.46.
            _sharedData.SoundVolume = (float)Math.Round((float)someObject, 2);
            _sharedData.Save();
        }

        private void ChangeMusicVolume(object someObject)
        {
            _sharedData.MusicVolume = (float)Math.Round((float)someObject, 2);
            _sharedData.Save();
        }
        
        private void ChangeNicknamePressed(object someObject)
        {
            string nickname = (string)someObject;             
            
            // Pressing change with the unchanged nickname only puts focus back on the input field,
            // skipping validation, analytics, the click sound and the save.
            if (_sharedData.PlayerNickname == nickname)
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetFocusInputField, null);
                return;
            }
            
            ChangeNickname(nickname);
        }
        
        private void EndEditNickname(object someObject)
        {
            // The end-edit path always validates, even when the text equals the stored nickname; a
            // payload that is not a string reaches ChangeNickname as null.
            ChangeNickname(someObject as string);
        }
        
        private void ChangeNickname(string nickname)
        {
            // On failure the field is reset to the stored nickname, so the view does not keep an
            // invalid name; on success the error text is cleared and the new name is written back
            // to the field.
            if (!_nicknameValidator.Validate(nickname, out var validateError))
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameErrorText, validateError);
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameInputText, _sharedData.PlayerNickname);
            }
            else
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameErrorText, string.Empty);
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameInputText, nickname);
                // Sent before the assignment so the event receives both the old nickname and the
                // new one.
                _analyticsEvents.SendEventNickChange(_sharedData.PlayerNickname, nickname);
                _sharedData.PlayerNickname = nickname;
                _sharedData.Save();
            }
            // Played for both valid and invalid nicknames.
            _audioController.PlayOneSound(ClickSound);
        }

        /// <summary>
        /// Only sends the value to the view; unlike the ChangeSoundsVolume handler it neither
        /// rounds nor saves.
        /// </summary>
        public void SetSoundsVolume(float value)
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeSoundsVolume, value);
        }

        public void SetMusicVolume(float value)
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeMusicVolume, value);
        }
        
        private void OpenButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(_openFsmState);
        }

        private void CloseButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(_closeFsmState);
        }

        /// <summary>
        /// Clears any error left from an earlier visit before the view opens.
        /// </summary>
        public void Show()
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameErrorText, string.Empty);
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.Close, null);
        }

        public void SetFsmStates(TWindowType openState, TWindowType closeState)
        {
            _openFsmState = openState;
            _closeFsmState = closeState;
        }
    }
}
