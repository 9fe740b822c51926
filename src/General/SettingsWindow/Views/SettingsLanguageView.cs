/*
 * Connects a language settings panel to a binder. Binder messages show or hide the panel and mark
 * the chosen language, and button clicks go back through the binder as events. BinderInitialize
 * must run before any click, since the click handlers use the stored binder.
 */
using General.SettingsWindow.Enums;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SettingsLanguageView : MonoBehaviour, MVC.Interfaces.IView<ESettingsLanguageLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _englishButton;
        [SerializeField] private Button _russianButton;

        private MVC.Interfaces.IBinder<ESettingsLanguageLogicUnit> _binder;

        public void BinderInitialize(MVC.Interfaces.IBinder<ESettingsLanguageLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESettingsLanguageLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.SelectLanguage, SelectLanguage);

            _openButton.onClick.AddListener(() => { _binder.InvokeEvent(ESettingsLanguageLogicUnit.OpenButtonPressed, null); });
            _backButton.onClick.AddListener(() => { _binder.InvokeEvent(ESettingsLanguageLogicUnit.BackButtonPressed, null); });
            _closeButton.onClick.AddListener(() => { _binder.InvokeEvent(ESettingsLanguageLogicUnit.CloseButtonPressed, null); });

            // Both language buttons send the same event and differ only in payload, so the
            // receiver tells them apart by the SystemLanguage value.
            _englishButton.onClick.AddListener(() => { _binder.InvokeEvent(ESettingsLanguageLogicUnit.LanguageButtonPressed, SystemLanguage.English); });
            _russianButton.onClick.AddListener(() => { _binder.InvokeEvent(ESettingsLanguageLogicUnit.LanguageButtonPressed, SystemLanguage.Russian); });
        }

        /// <summary>
        /// Expects a boxed SystemLanguage; any other payload, null included, makes the cast throw.
        /// The button for the current language is disabled so it can't be picked again; for any
        /// other language, say French, both buttons stay enabled.
        /// </summary>
        private void SelectLanguage(object someObject)
        {
            var language = (SystemLanguage)someObject;

            _russianButton.interactable = language != SystemLanguage.Russian;
            _englishButton.interactable = language != SystemLanguage.English;
        }

        private void Open(object someObject) => ActiveView(true);
        private void Close(object someObject) => ActiveView(false);

        /// <summary>
        /// Hides through the CanvasGroup instead of deactivating the object, so the view keeps
        /// running. Alpha 0 alone would still catch clicks, so interactable and raycast blocking
        /// are switched with it.
        /// </summary>
        private void ActiveView(bool active)
        {
            _canvasGroup.interactable = active;
            _canvasGroup.blocksRaycasts = active;
            _canvasGroup.alpha = active ? 1 : 0;
        }

        /// <summary>
        /// The null check covers a view destroyed before BinderInitialize ran.
        /// </summary>
        public void OnDestroy() => _binder?.Dispose();
    }
}
