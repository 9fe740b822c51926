/*
 * Forwards the player nickname, danger value and language changes to the player info view through
 * the binder. It subscribes to SharedData and translator change events in the constructor. It
 * hands the translator to the view once the binder is set, and removes both subscriptions in
 * Dispose.
 */
using System;
using GameCore.Lobby.PlayerInfo.Enums;
using GameCore.Lobby.PlayerInfo.Interfaces;
using GameCore.Shared;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;

namespace GameCore.Lobby.PlayerInfo.Controllers
{
    public class LobbyPlayerInfoController : ILobbyPlayerInfo, ILogic<ELobbyPlayerInfoLogicUnit>, IDisposable
    {
        private readonly SharedData _sharedData;
        private readonly ITranslator _translator;
        
        private IBinder<ELobbyPlayerInfoLogicUnit> _binder;
        
        public LobbyPlayerInfoController(SharedData sharedData, ITranslator translator)
        {
            _sharedData = sharedData;
            _translator = translator;
            
            // Both handlers use _binder, so BinderInitialize has to run before SharedData or the
            // translator raise a change.
            _sharedData.OnChange += OnSharedDataChange;
            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<ELobbyPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
            // Gives the view the translator it needs to build its localized danger label.
            _binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.SetTranslator, _translator);
        }

        private void OnSharedDataChange()
        {
            SetNickname(_sharedData.PlayerNickname);
            // The shown danger is the sum of the absolute and fixed parts; for example, 40 and 10
            // display as 50.
            SetDanger(_sharedData.PlayerDangerAbsolute + _sharedData.PlayerDangerFixed);
        }

        private void OnLanguageChange()
        {
            // The view rebuilds its label from its cached value, so no data is resent.
            _binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.Retranslate, null);
        }

        public void SetNickname(string nickname)
        {
            _binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.SetNickname, nickname);
        }
        
        public void SetDanger(int danger)
        {
            _binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.SetDanger, danger);
        }

        /// <summary>
        /// Unsubscribes so that SharedData and the translator stop calling into this controller.
        /// </summary>
        public void Dispose()
        {
            _sharedData.OnChange -= OnSharedDataChange;
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
