/*
 * Shows the player's nickname and a localized danger line in the lobby. The nickname, danger
 * value, translator and retranslate requests all arrive as binder events. The danger value is
 * cached, so a language change can rebuild the label without the controller resending it.
 */
using GameCore.Lobby.PlayerInfo.Enums;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.PlayerInfo.Views
{
    public class LobbyPlayerInfoView : MonoBehaviour, IView<ELobbyPlayerInfoLogicUnit>
    {
        [SerializeField] private Text _playerNicknameText;
        [SerializeField] private Text _playerDangerText;

        private IBinder<ELobbyPlayerInfoLogicUnit> _binder;
        private ITranslator _translator;
        /// <summary>
        /// Last danger value shown, kept for Retranslate.
        /// </summary>
        private int _danger;

        /// <summary>
        /// Setting this also rewrites the label as the translated RESPECT text, a colon and the
        /// value. For 50 that is the translation, ": " and "50". SetTranslator must already have
        /// run.
        /// </summary>
        private int Danger
        {
            set
            {
                _danger = value;
                _playerDangerText.text = _translator.Get("RESPECT") + ": " + value;
            }
            get
            {
                return _danger;
            }
        }

        public void BinderInitialize(IBinder<ELobbyPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.SetNickname, SetNickname);
            _binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.SetDanger, SetDanger);
            _binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.SetTranslator, SetTranslator);
            _binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.Retranslate, Retranslate);
        }

        private void SetNickname(object someObject)
        {
            _playerNicknameText.text = (string)someObject;
        }

        private void SetDanger(object someObject)
        {
            // Unboxes the payload, so it must be a boxed int.
            Danger = (int) someObject;
        }
        
        private void SetTranslator(object someObject)
        {
            // The as cast leaves _translator null when the payload is not an ITranslator.
            _translator = someObject as ITranslator;
        }
        
        private void Retranslate(object someObject)
        {
            // Assigns the cached value again to rerun the setter in the current language.
            Danger = _danger;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
