/*
 * Drives the mode selection panel. Its three mode buttons, close button and backdrop close area
 * raise the matching press events on the binder. Both close controls raise the same
 * `CloseButtonPress`. Incoming binder events fade the panel in or out and switch each mode's area
 * object on or off from a boolean payload. The fader is built in `Awake` and advanced in `Update`.
 * The binder is disposed when the object is destroyed.
 */
using GameCore.Lobby.SelectMode.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Unity.Components;

namespace GameCore.Lobby.SelectMode.Views
{
    public class SelectModeView : MonoBehaviour, IView<ESelectModeLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _survivalButton;
        [SerializeField] private Button _deathmatchButton;
        [SerializeField] private Button _polygonButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _closeAreaButton;
        
        [SerializeField] private GameObject _polygonModeAreaObject;
        [SerializeField] private GameObject _survivalModeAreaObject;
        [SerializeField] private GameObject _deathmatchModeAreaObject;

        private CanvasGroupFader _canvasGroupFader;
        private IBinder<ESelectModeLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESelectModeLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESelectModeLogicUnit.Show, Show);
            _binder.AddListenerObject(ESelectModeLogicUnit.Close, Close);
            _binder.AddListenerObject(ESelectModeLogicUnit.SetPolygonModeVisible, SetPolygonModeVisible);
            _binder.AddListenerObject(ESelectModeLogicUnit.SetDeathmatchModeVisible, SetDeathmatchModeVisible);
            _binder.AddListenerObject(ESelectModeLogicUnit.SetSurvivalModeVisible, SetSurvivalModeVisible);
            
            _survivalButton.onClick.AddListener(OnSurvivalButtonClick);
            _deathmatchButton.onClick.AddListener(OnDeathmatchButtonClick);
            _polygonButton.onClick.AddListener(OnPolygonButtonClick);
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ESelectModeLogicUnit.CloseButtonPress));
            _closeAreaButton.onClick.AddListener(() => _binder.InvokeEvent(ESelectModeLogicUnit.CloseButtonPress));
        }

        /// <summary>
        /// Whichever mode is clicked, all three mode buttons are disabled after the event is raised
        /// so further mode presses cannot follow; nothing in this class turns them back on.
        /// </summary>
        private void OnSurvivalButtonClick()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.SurvivalButtonPress);
            _survivalButton.interactable = false;
            _deathmatchButton.interactable = false;
            _polygonButton.interactable = false;
        }
        
        private void OnDeathmatchButtonClick()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.DeathmatchButtonPress);
            _survivalButton.interactable = false;
            _deathmatchButton.interactable = false;
            _polygonButton.interactable = false;
        }
        
        private void OnPolygonButtonClick()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.PolygonButtonPress);
            _survivalButton.interactable = false;
            _deathmatchButton.interactable = false;
            _polygonButton.interactable = false;
        }

        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        private void SetPolygonModeVisible(object someObject)
        {
            // The payload must be a boxed bool, as `SetGameModeVisible` sends; null or another
            // type makes the cast throw.
            var isVisible = (bool) someObject;
            _polygonModeAreaObject.SetActive(isVisible);
        }

        private void SetDeathmatchModeVisible(object someObject)
        {
            var isVisible = (bool) someObject;
            _deathmatchModeAreaObject.SetActive(isVisible);
        }
        
        private void SetSurvivalModeVisible(object someObject)
        {
            var isVisible = (bool) someObject;
            _survivalModeAreaObject.SetActive(isVisible);
        }
        
        private void Show(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void Close(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }
        
        /// <summary>
        /// Fades only progress while this component updates, advanced by each frame's delta time.
        /// </summary>
        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }
        
        /// <summary>
        /// `_binder` is null if `BinderInitialize` never ran, so disposal is skipped then.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
