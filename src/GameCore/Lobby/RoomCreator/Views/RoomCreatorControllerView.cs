/*
 * Unity view for the room creation window. It seeds the room name field with a random name and
 * forwards each button click to the controller as a binder event; the create click carries the
 * field text. It applies the interactable states, mode text, fades and translator that the
 * controller sends back. The current mode string is cached so Retranslate can rebuild the label in
 * a new language.
 */
using GameCore.Lobby.RoomCreator.Enums;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.RoomCreator.Views
{
    public class RoomCreatorControllerView : MonoBehaviour, IView<ERoomCreatorLogicUnit>
    {
        [SerializeField] private InputField _roomNameInputField;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _deathmatchButton;
        [SerializeField] private Button _survivalButton;
        [SerializeField] private Button _createRoomButton;
        [SerializeField] private Text _currentModeText;
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<ERoomCreatorLogicUnit> _binder;
        private CanvasGroupFader _canvasGroupFader;
        private ITranslator _translator;
        /// <summary>
        /// Last mode name shown, kept so Retranslate can redraw it.
        /// </summary>
        private string _mode;

        /// <summary>
        /// Setting this rewrites the label as the translated GAME_MODE text followed directly by
        /// the mode name, with no separator added here. _translator must be set by then.
        /// </summary>
        private string Mode
        {
            set
            {
                _mode = value;
                _currentModeText.text = _translator.Get("GAME_MODE") + value;
            }
            get
            {
                return _mode;
            }
        }
        
        private void Awake()
        {
            // UnityEngine.Random.Range with int bounds excludes the upper bound, so names run from
            // Room1000 to Room9998.
            _roomNameInputField.text = $"Room{Random.Range(1000, 9999)}";
            // Built here, before Update first ticks it.
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        public void BinderInitialize(IBinder<ERoomCreatorLogicUnit> binder)
        {
            _binder = binder;

            // The field text is read at click time, so any edits by the player are included.
            _createRoomButton.onClick.AddListener(()=>
                {_binder.InvokeEvent(ERoomCreatorLogicUnit.CreateRoomButtonPressed, _roomNameInputField.text);}
            );
            
            _closeButton.onClick.AddListener(()=> 
                {_binder.InvokeEvent(ERoomCreatorLogicUnit.CloseButtonPressed, null);}
            );
            
            _deathmatchButton.onClick.AddListener(()=> 
                {_binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonPressed, null);}
            );
            
            _survivalButton.onClick.AddListener(()=> 
                {_binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonPressed, null);}
            );

            _binder.AddListenerObject(ERoomCreatorLogicUnit.CreateRoomButtonSetState, CreateButtonSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.InputFieldSetState, InputFieldSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.DeathmatchButtonSetState, DeathmatchButtonSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SurvivalButtonSetState, SurvivalButtonSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SetCurrentModeText, SetCurrentModeText);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.ShowWindow, ShowWindow);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.CloseWindow, CloseWindow);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SetTranslator, SetTranslate);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.Retranslate, Retranslate);
        }
        
        private void SetTranslate(object someObject)
        {
            // Null if the payload is not an ITranslator.
            _translator = someObject as ITranslator;
        }
        
        private void Retranslate(object someObject)
        {
            // Assigns the cached mode again to rerun the setter in the current language.
            Mode = _mode;
        }

        private void CreateButtonSetState(object someObject)
        {
            // Each state handler unboxes a bool payload and throws on any other type.
            var state = (bool) someObject;
            _createRoomButton.interactable = state;
        }

        private void InputFieldSetState(object someObject)
        {
            var state = (bool) someObject;
            _roomNameInputField.interactable = state;
        }

        private void DeathmatchButtonSetState(object someObject)
        {
            var state = (bool) someObject;
            _deathmatchButton.interactable = state;
        }

        private void SurvivalButtonSetState(object someObject)
        {
            var state = (bool) someObject;
            _survivalButton.interactable = state;
        }

        private void SetCurrentModeText(object someObject)
        {
            var currentMode = (string) someObject;
            Mode = currentMode;
        }
        
        private void ShowWindow(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void CloseWindow(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        private void Update()
        {
            // Advances any running fade by the time elapsed since the last frame.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            // The null-conditional covers a view destroyed before binding.
            _binder?.Dispose();
        }
    }
}
