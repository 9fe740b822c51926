/*
 * Drives the player info panel in deathmatch by pushing values to a view through an IBinder keyed
 * by EPlayerInfoLogicUnit. BinderInitialize has to run before Initialization. Initialization sends
 * the translator first, subscribes to language changes and kill events, then draws the nickname,
 * kill count and rank, and shows the rank line instead of the alive line. CustomUpdate then polls
 * the model and statistics each frame: it eases the displayed HP toward the real value and redraws
 * kills only when they change. Each kill event recomputes the rank, and Dispose removes both event
 * subscriptions.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Characters.Player.PlayerInfo.Interfaces;
using GameCore.Game.RankCalculator.Interfaces;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Player.PlayerInfo
{
    public class PlayerInfoControllerDeathmatch : IPlayerInfoController
    {
        /// <summary>
        /// Multiplied by the frame time to give the lerp factor; at 60 fps (about 0.0167 s) the
        /// factor is about 0.167, so the shown HP closes roughly a sixth of the remaining gap per
        /// frame.
        /// </summary>
        private const float LerpSmoothing = 10;
        private readonly IRankCalculator _rankCalculator;
        private readonly ITranslator _translator;
        private readonly ICharacterEvents _characterEvents;
        private readonly ICharactersStorage _charactersStorage;

        /// <summary>
        /// Last kill count sent to the view; it starts at 0, so CustomUpdate redraws as soon as the
        /// container reports any other value.
        /// </summary>
        private int _currentKills;
        /// <summary>
        /// HP as currently displayed, which trails the model's HP while it is being eased.
        /// </summary>
        private float _currentHp;
        private ICharacterModel _model;
        private IStatisticContainer _statisticContainer;
        private IBinder<EPlayerInfoLogicUnit> _binder;

        public PlayerInfoControllerDeathmatch(IRankCalculator rankCalculator, ITranslator translator, ICharacterEvents characterEvents, ICharactersStorage charactersStorage)
        {
            _rankCalculator = rankCalculator;
            _translator = translator;
            _characterEvents = characterEvents;
            _charactersStorage = charactersStorage;
        }

        public void BinderInitialize(IBinder<EPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialization(ICharacterModel model, IStatisticContainer statisticContainer)
        {
            // The translator is sent before any draw call because the view builds its label
            // prefixes from it.
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetTranslator, _translator);
            _translator.OnLanguageChange += OnLanguageChange;

            _characterEvents.OnKill += OnCharacterKill;

            _model = model;
            _statisticContainer = statisticContainer;
            _currentHp = _model.Hp;
        
            _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawNickname, _model.Nickname);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetAliveTextState, false);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRankTextState, true);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawRank, new KeyValuePair<int, int>(0, 0));
            SetKilledCharactersText(_statisticContainer.Kills);
            UpdateRank();
        }

        private void SetKilledCharactersText(int currentKills)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawKilled, currentKills);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.Retranslate, null);
        }

        private void OnCharacterKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assistCharacters, Avatars.Enums.EHitType hitType, Weapons.Enums.EWeaponType weaponType)
        {
            UpdateRank();
        }

        private void UpdateRank()
        {
            // Pairs the calculated rank with the total number of stored characters; the view shows
            // them as rank over total, e.g. 3/12.
            var rankPair = new KeyValuePair<int, int>(_rankCalculator.CalculateRank(), _charactersStorage.CharactersCount);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawRank, rankPair);
        }

        public void CustomUpdate(float deltaTime)
        {
            // Compares the rounded displayed HP with the model's HP, and easing stops once they
            // are equal. For example, going from 100 toward 50 with a factor of 0.16, the first
            // frame shows 92 and a bar fill of 0.92 when MaxHp is 100.
            if (Mathf.Round(_currentHp) != _model.Hp)
            {
                _currentHp = Mathf.Lerp(_currentHp, _model.Hp, LerpSmoothing * Time.deltaTime);
                _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawHpText, $"{Mathf.Round(_currentHp)}/{_model.MaxHp}%");
                _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawHpBar, _currentHp / _model.MaxHp);
            }

            if (_currentKills != _statisticContainer.Kills)
            {
                _currentKills = _statisticContainer.Kills;
                SetKilledCharactersText(_currentKills);
            }
        }

        public void Dispose()
        {
            // Unsubscribes both handlers so the translator and character events no longer call
            // into this controller after disposal.
            _translator.OnLanguageChange -= OnLanguageChange;
            _characterEvents.OnKill -= OnCharacterKill;
        }
    }
}
