/*
 * Drives the player info panel in survival through the same binder protocol, showing the alive
 * counter instead of rank. Initialization needs BinderInitialize to have run. It sends the
 * translator, subscribes to language changes, draws the nickname and kill count, and seeds the
 * alive line with 1. CustomUpdate then polls the model, the statistic container and the alive
 * counter each frame, easing HP toward the model value and redrawing kills and alive count only
 * when they differ from the last values sent. Dispose only removes the language subscription, the
 * one event this controller subscribes to.
 */
using GameCore.Game.AliveCounterBehavior.Interfaces;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Characters.Player.PlayerInfo.Interfaces;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Player.PlayerInfo
{
    public class PlayerInfoControllerSurvival : IPlayerInfoController
    {
        private const float LerpSmoothing = 10;
        private readonly IAliveCounterBehavior _aliveCounterBehavior;
        private readonly ITranslator _translator;

        private ICharacterModel _model;
        private IStatisticContainer _statisticContainer;
        private IBinder<EPlayerInfoLogicUnit> _binder;
        private float _currentHp;
        private int _currentKills;
        /// <summary>
        /// Last alive count sent from CustomUpdate. It starts at 0, while Initialization draws 1
        /// without storing it, so any nonzero CurrentAlive is redrawn on the first update.
        /// </summary>
        private int _currentAlive;

        public PlayerInfoControllerSurvival(IAliveCounterBehavior aliveCounterBehavior, ITranslator translator)
        {
            _aliveCounterBehavior = aliveCounterBehavior;
            _translator = translator;
        }

        public void BinderInitialize(IBinder<EPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialization(ICharacterModel model, IStatisticContainer statisticContainer)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetTranslator, _translator);
            _translator.OnLanguageChange += OnLanguageChange;
            
            _model = model;
            _statisticContainer = statisticContainer;
            _currentHp = _model.Hp;
        
            _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawNickname, _model.Nickname);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetAliveTextState, true);
            _binder.InvokeEvent(EPlayerInfoLogicUnit.SetRankTextState, false);
            SetKilledCharacters(_statisticContainer.Kills);
            SetAliveCharacters(1);
        }
        
        private void SetAliveCharacters(int aliveCount)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawAlive, aliveCount);
        }

        private void SetKilledCharacters(int currentKills)
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawKilled, currentKills);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(EPlayerInfoLogicUnit.Retranslate, null);
        }

        public void CustomUpdate(float deltaTime)
        {
            // Same easing as in deathmatch: with a lerp factor of 0.16, HP 40 heading to 80 shows
            // 46 after one frame. Easing stops once the rounded shown value equals the model's HP.
            if (Mathf.Round(_currentHp) != _model.Hp)
            {
                _currentHp = Mathf.Lerp(_currentHp, _model.Hp, LerpSmoothing * Time.deltaTime);
                _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawHpText, $"{Mathf.Round(_currentHp)}/{_model.MaxHp}%");
                _binder.InvokeEvent(EPlayerInfoLogicUnit.DrawHpBar, _currentHp / _model.MaxHp);
            }

            if (_currentKills != _statisticContainer.Kills)
            {
                _currentKills = _statisticContainer.Kills;
                SetKilledCharacters(_currentKills);
            }

            // CurrentAlive is polled rather than observed, so the alive text changes at most once
            // per frame.
            if (_currentAlive != _aliveCounterBehavior.CurrentAlive)
            {
                _currentAlive = _aliveCounterBehavior.CurrentAlive;
                SetAliveCharacters(_currentAlive);
            }
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
