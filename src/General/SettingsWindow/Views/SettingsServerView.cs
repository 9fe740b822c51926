/*
 * Connects a server settings panel to a binder. Its buttons raise binder events, and binder
 * messages show or hide the panel and add region rows to its list. Each attached row is wired to
 * report its region back through the binder when it is selected.
 */
using General.SettingsWindow.Enums;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SettingsServerView : MonoBehaviour, MVC.Interfaces.IView<ESettingsServerLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Transform _regionsListParent;

        private MVC.Interfaces.IBinder<ESettingsServerLogicUnit> _binder;

        public void BinderInitialize(MVC.Interfaces.IBinder<ESettingsServerLogicUnit> binder)
        {
            _binder = binder;

            _openButton.onClick.AddListener(() => { _binder.InvokeEvent(ESettingsServerLogicUnit.OpenButtonPressed, null); });
            _backButton.onClick.AddListener(() => { _binder.InvokeEvent(ESettingsServerLogicUnit.BackButtonPressed, null); });
            _closeButton.onClick.AddListener(() => { _binder.InvokeEvent(ESettingsServerLogicUnit.CloseButtonPressed, null); });

            _binder.AddListenerObject(ESettingsServerLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsServerLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsServerLogicUnit.AttachRegionRow, AttachRegionRow);
        }

        /// <summary>
        /// Expects a SelectRegionRowView payload. SetParent keeps the row's world transform by
        /// default, so scale is reset to one to undo any parent scaling.
        /// </summary>
        private void AttachRegionRow(object someObject)
        {
            var rowView = (SelectRegionRowView)someObject;
            rowView.transform.SetParent(_regionsListParent);
            rowView.transform.localScale = Vector3.one;
            // The callback reads rowView.Region when the row is clicked, not when it is attached.
            rowView.SetSelectCallback(() => { _binder.InvokeEvent(ESettingsServerLogicUnit.SelectRegion, rowView.Region); });
        }

        private void Open(object someObject) => ActiveView(true);
        private void Close(object someObject) => ActiveView(false);
        /// <summary>
        /// Same show and hide rule as the language view: alpha, input and raycast blocking change
        /// together.
        /// </summary>
        private void ActiveView(bool active)
        {
            _canvasGroup.interactable = active;
            _canvasGroup.blocksRaycasts = active;
            _canvasGroup.alpha = active ? 1 : 0;
        }

        public void OnDestroy() => _binder?.Dispose();
    }
}
