/*
 * Logic for the controls page of the settings window. The open, back and close buttons play a
 * click and advance the window state machine to the states set by SetFsmStates. The two layout
 * buttons save the chosen UI layout mode to shared data and tell the view which button to mark as
 * selected. Show and Close forward to the view, and Show also sends the saved layout so the
 * selection matches what is stored.
 */
using General.AudioController.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Game.Enums;
using GameCore.Shared;
using MVC.Interfaces;

namespace General.SettingsWindow.Controllers
{
    public class SettingsControlsController<TWindowType> : ISettingsControlsController<TWindowType>, ILogic<ESettingsControlsLogicUnit>, IWindow
        where  TWindowType : struct
    {
        private readonly IWindowFSM<TWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly SharedData _sharedData;

        private IBinder<ESettingsControlsLogicUnit> _binder;

        /// <summary>
        /// These hold default values of TWindowType until SetFsmStates runs, so a button pressed
        /// before then advances to the default state.
        /// </summary>
        private TWindowType _openFsmState;
        private TWindowType _backFsmState;
        private TWindowType _closeFsmState;
        
        private const string ClickSound = "click";
        
        public SettingsControlsController(IWindowFSM<TWindowType> windowFsm, IAudioController audioController, SharedData sharedData)
        {
            _windowFsm = windowFsm; 
            _audioController = audioController;
            _sharedData = sharedData;
        }
        
        public void BinderInitialize(IBinder<ESettingsControlsLogicUnit> binder)
        {
            _binder = binder;
            
            // View events are routed to the public handlers below, each of which ignores its
            // payload.
            _binder.AddListenerObject(ESettingsControlsLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.BackButtonPressed, BackButtonPressed);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.CloseButtonPressed, CloseButtonPressed);
            
            _binder.AddListenerObject(ESettingsControlsLogicUnit.DefaultLayoutButtonPressed, DefaultLayoutButtonPressed);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.AlternateLayoutButtonPressed, AlternateLayoutButtonPressed);
        }
        
        public void OpenButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            // What opening means is decided by the window FSM's transitions; this class only names
            // the target state.
            _windowFsm.Advance(_openFsmState);
        }

        public void BackButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(_backFsmState);
        }

        public void CloseButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(_closeFsmState);
        }

        public void DefaultLayoutButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _sharedData.GameUiLayoutMode = EGameUiLayoutMode.UiLayoutDefault;
            // The choice is saved at once, so it persists before the view is updated.
            _sharedData.Save();
            // SelectButton carries the layout enum so the view can highlight the matching button.
            _binder.InvokeEvent(ESettingsControlsLogicUnit.SelectButton, EGameUiLayoutMode.UiLayoutDefault);
        }
        
        public void AlternateLayoutButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _sharedData.GameUiLayoutMode = EGameUiLayoutMode.UiLayoutAlternate;
            _sharedData.Save();
            _binder.InvokeEvent(ESettingsControlsLogicUnit.SelectButton, EGameUiLayoutMode.UiLayoutAlternate);
        }

        public void Show()
        {
            _binder.InvokeEvent(ESettingsControlsLogicUnit.Show);
            // Sent after Show so the newly shown view highlights the stored layout.
            _binder.InvokeEvent(ESettingsControlsLogicUnit.SelectButton, _sharedData.GameUiLayoutMode);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsControlsLogicUnit.Close);
        }
        
        /// <summary>
        /// Must be called before any navigation button is pressed; the three states are stored as
        /// given.
        /// </summary>
        public void SetFsmStates(TWindowType openState, TWindowType backState, TWindowType closeState)
        {
            _openFsmState = openState;
            _backFsmState = backState;
            _closeFsmState = closeState;
        }
    }
}
