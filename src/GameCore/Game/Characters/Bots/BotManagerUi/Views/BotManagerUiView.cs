/*
 * Unity panel for adding and removing bots. Its five buttons send fixed counts or a remove-all
 * request to the logic through the binder, and it shows the current bot count and a notice when
 * the buttons are locked. The logic sends the translator through a binder event, and that must
 * happen before any count is set, because the NumberOfBots setter translates the label. On a
 * language change, Retranslate rebuilds the label from the stored count.
 */
using GameCore.Game.Characters.Bots.BotManagerUi.Enums;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Characters.Bots.BotManagerUi.Views {
    public class BotManagerUiView : MonoBehaviour, IView<EBotManagerUiLogicUnit> {
        [SerializeField] private Button _addBotButton;
        [SerializeField] private Button _removeBotButton;
        [SerializeField] private Button _addTenBotButton;
        [SerializeField] private Button _removeTenBotButton;
        [SerializeField] private Button _removeAllBotsButton;
        [SerializeField] private Text _numberOfBotsText;
        [SerializeField] private Text _buttonsAreLockedText;
        private IBinder<EBotManagerUiLogicUnit> _binder;
        private PluginWrappers.Localization.Interfaces.ITranslator _translator;
        private int _numberOfBots;

        /// <summary>
        /// Each set rebuilds the label. For example, 12 produces the translated "Number of bots"
        /// followed by " :12".
        /// </summary>
        public int NumberOfBots {
            get {
                return _numberOfBots;
            }
            set {
                _numberOfBots = value;
                _numberOfBotsText.text = _translator.Get("Number of bots") + " :" + _numberOfBots;
            }
        }

        public void BinderInitialize(IBinder<EBotManagerUiLogicUnit> binder) {
            _binder = binder;
            _binder.AddListenerObject(EBotManagerUiLogicUnit.SetNumberOfBots, SetNumberOfBots);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.SetButtonsActiveState, SetButtonsActiveState);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.SetTranslator, SetTranslator);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.Retranslate, Retranslate);
            // The add and remove buttons send fixed amounts of 1 or 10, and remove-all sends a
            // null payload.
            _addBotButton.onClick.AddListener(() => { _binder.InvokeEvent(EBotManagerUiLogicUnit.AddBot, 1); });
            _addTenBotButton.onClick.AddListener(() => { _binder.InvokeEvent(EBotManagerUiLogicUnit.AddBot, 10); });
            _removeBotButton.onClick.AddListener(()=> { _binder.InvokeEvent(EBotManagerUiLogicUnit.RemoveBot, 1); });
            _removeTenBotButton.onClick.AddListener(()=> {_binder.InvokeEvent(EBotManagerUiLogicUnit.RemoveBot, 10 ); });
            _removeAllBotsButton.onClick.AddListener(() => { _binder.InvokeEvent(EBotManagerUiLogicUnit.RemoveAllBots , null); });
        }

        private void SetNumberOfBots(object someObject) {
            NumberOfBots = (int) someObject;
        }

        /// <summary>
        /// The locked notice is visible exactly when the five buttons are not interactable.
        /// </summary>
        private void SetButtonsActiveState(object someObject) {
            var enable = (bool) someObject;
            _addBotButton.interactable = enable;
            _addTenBotButton.interactable = enable;
            _removeBotButton.interactable = enable;
            _removeTenBotButton.interactable = enable;
            _removeAllBotsButton.interactable = enable;
            _buttonsAreLockedText.gameObject.SetActive(!enable);
        }

        private void SetTranslator(object someObject) {
           // The as-cast leaves _translator null for a payload of any other type.
           _translator  = someObject as PluginWrappers.Localization.Interfaces.ITranslator;
        }

        /// <summary>
        /// Reassigning the stored count runs the setter again, which re-reads the translated prefix
        /// in the new language.
        /// </summary>
        private void Retranslate(object someObject) {
            NumberOfBots = _numberOfBots;
        }

        public void OnDestroy() {
            if (_binder != null) {
                _binder.Dispose();
            }
        }
    }
}
