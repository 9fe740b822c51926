/*
 * Binds the room selector's Unity UI to the controller's binder. Incoming events parent spawned
 * rows under the list content, toggle the no-rooms text and start show or hide fades. Close and
 * create button clicks go back out as binder events. The fader is built in `Awake` and advanced
 * every frame in `Update`. The binder is disposed when the object is destroyed.
 */
using GameCore.Lobby.RoomSelector.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Unity.Components;

namespace GameCore.Lobby.RoomSelector.Views
{
    public class RoomSelectorControllerView : MonoBehaviour, IView<ERoomSelectorLogicUnit>
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private Button _closeWindowButton;
        [SerializeField] private Button _createButton;
        [SerializeField] private Text _noRoomsFoundText;
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<ERoomSelectorLogicUnit> _binder;
        private CanvasGroupFader _canvasGroupFader;

        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }
        
        public void BinderInitialize(IBinder<ERoomSelectorLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ERoomSelectorLogicUnit.AttachRoom, AttachRoomView);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.NoRoomsFoundShow, ShowNoRoomsFoundText);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.NoRoomsFoundHide, HideNoRoomsFoundText);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.ShowWindow, ShowWindow);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.CloseWindow, CloseWindow);
            _closeWindowButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERoomSelectorLogicUnit.CloseButtonPressed);
            });
            _createButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERoomSelectorLogicUnit.CreateButtonPressed);
            });
        }

        /// <summary>
        /// The payload must be a `GameObject`, or the cast throws. `SetParent` keeps world scale by
        /// default, which can change local scale, so local scale is reset to one so the row matches
        /// the list content.
        /// </summary>
        private void AttachRoomView(object someObject)
        {
            var roomRowPrefab = (GameObject) someObject;
            roomRowPrefab.transform.SetParent(_content.transform);
            roomRowPrefab.transform.localScale = Vector3.one;
        }

        private void ShowNoRoomsFoundText(object someObject)
        {
            _noRoomsFoundText.gameObject.SetActive(true);
        }
        
        private void HideNoRoomsFoundText(object someObject)
        {
            _noRoomsFoundText.gameObject.SetActive(false);
        }

        private void ShowWindow(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void CloseWindow(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        /// <summary>
        /// Fades only advance while this component's `Update` runs, by the frame's delta time.
        /// </summary>
        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        /// <summary>
        /// `_binder` stays null if `BinderInitialize` never ran, hence the null-conditional
        /// dispose.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
