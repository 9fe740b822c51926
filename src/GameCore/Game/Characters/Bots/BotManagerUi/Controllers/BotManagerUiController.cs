/*
 * Logic side of the bot management panel, which turns button requests from the view into bot
 * manager calls and sends the new bot count back. The constructor subscribes to master changes and
 * language changes, and Dispose removes both subscriptions. BinderInitialize must run before
 * Initialization or any of these events, because every handler writes through _binder.
 */
using System;
using GameCore.Game.Characters.Bots.BotManagerUi.Enums;
using GameCore.Game.Characters.Bots.BotManagerUi.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using MVC.Interfaces;
using Network.Interfaces;
using PluginWrappers.Localization.Interfaces;

namespace GameCore.Game.Characters.Bots.BotManagerUi.Controllers
{
    public class BotManagerUiController : IBotManagerUi, ILogic<EBotManagerUiLogicUnit>, IDisposable {

        private readonly IBotManager _botManager;
        private readonly INetworkEventSystem _networkEventSystem;
        private readonly ITranslator _translator;
        private IBinder<EBotManagerUiLogicUnit> _binder;

        public BotManagerUiController(IBotManager botManager, INetworkEventSystem networkEventSystem, ITranslator translator) {
            _botManager = botManager;
            _networkEventSystem = networkEventSystem;
            _translator = translator;
            _networkEventSystem.OnChangeMaster += OnChangeMaster;
            _translator.OnLanguageChange += OnLanguageChange;
        }

        /// <summary>
        /// The translator is pushed to the view here, so it is in place before any count text is
        /// built.
        /// </summary>
        public void BinderInitialize(IBinder<EBotManagerUiLogicUnit> binder) {
            _binder = binder;
            _binder.AddListenerObject(EBotManagerUiLogicUnit.AddBot, AddBot);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.RemoveBot, RemoveBot);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.RemoveAllBots, RemoveAllBots);
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetTranslator, _translator);
        }

        /// <summary>
        /// Buttons are enabled only when the local player is the network master.
        /// </summary>
        public void Initialization() {
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetButtonsActiveState, _networkEventSystem.LocalPlayerIsMaster);
        }

        /// <summary>
        /// This only enables the buttons when the local player becomes master; losing master status
        /// is not handled here.
        /// </summary>
        private void OnChangeMaster(int playerId) {
            if (_networkEventSystem.LocalPlayerIsMaster) {
                _binder.InvokeEvent(EBotManagerUiLogicUnit.SetButtonsActiveState, true);
            }
        }

        private void OnLanguageChange() {
            _binder.InvokeEvent(EBotManagerUiLogicUnit.Retranslate, null);
        }

        /// <summary>
        /// The payload is a boxed int. A value of 10 creates ten bots, and zero or a negative value
        /// creates none but still refreshes the count. The count is read from the manager
        /// afterwards, so it shows the real total.
        /// </summary>
        private void AddBot(object someObject) {
            var value = (int) someObject;
            for (int i = 0; i < value; i++) {
                _botManager.CreateSpawnDetmatchBot();
            }
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }

        /// <summary>
        /// This calls RemoveRandomBot once per requested unit, then reports whatever count the
        /// manager holds.
        /// </summary>
        private void RemoveBot(object someObject) {
            var value = (int) someObject;
            for (int i = 0; i < value; i++) {
                _botManager.RemoveRandomBot();
            }
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }

        private void RemoveAllBots(object someObject) {
            _botManager.RemoveAllBots();
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }

        /// <summary>
        /// Lets bot changes made outside this panel refresh the displayed count.
        /// </summary>
        public void UpdateNumberOfBots() {
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }

        public void Dispose() {
            _networkEventSystem.OnChangeMaster -= OnChangeMaster;
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
