/*
 * Unity UI view for the player info panel; it receives every update through the binder as an
 * object and casts it to the expected type. Raw nickname, alive, killed and rank values are cached
 * in fields and combined with translated label prefixes. Because of this cache, a language change
 * can rebuild all four texts without the controller resending data. HP text and the HP bar are
 * written directly and not cached. SetTranslator must arrive before any text update, since the
 * update methods concatenate the translated labels. Destroying the GameObject disposes the binder.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Player.PlayerInfo.Enums;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Characters.Player.PlayerInfo
{
    public class PlayerInfoView : MonoBehaviour, IView<EPlayerInfoLogicUnit>
    {
        [SerializeField] private Text _nicknameText;
        [SerializeField] private Text _hpText;
        [SerializeField] private Text _aliveText;
        [SerializeField] private Text _killedText;
        [SerializeField] private Text _rankText;
        [SerializeField] private Image _hpFillImage;
        [SerializeField] private Text _armorText;
        [SerializeField] private Image _armorFillImage;
        [SerializeField] private GameObject _aliveGameObject;
        [SerializeField] private GameObject _rankGameObject;

        /// <summary>
        /// Shared by the alive text and the rank denominator; SetRank also overwrites it with the
        /// pair's second value.
        /// </summary>
        private int _aliveValue;
        private int _killedValue;
        private int _rankValue;
        private string _nicknameValue;

        private string _translateNickname;
        private string _translateAlive;
        private string _translateKilled;
        private string _translateRank;

        private ITranslator _translator;
        private IBinder<EPlayerInfoLogicUnit> _binder;

        /// <summary>
        /// Registers one listener per logic unit; an event for a unit not registered here has no
        /// handler in this view.
        /// </summary>
        public void BinderInitialize(IBinder<EPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetTranslator, SetTranslator);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.Retranslate, Retranslate);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.DrawNickname, SetNickname);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.DrawAlive, SetAlive);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.DrawKilled, SetKilled);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.DrawRank, SetRank);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.DrawHpText, SetHpText);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.DrawHpBar, SetHpBar);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetAliveTextState, SetAliveTextState);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetRankTextState, SetRankTextState);
        }

        private void SetAliveTextState(object someObject)
        {
            // A direct cast, so a payload that is not a bool throws InvalidCastException; the same
            // holds for the int, string, float and KeyValuePair casts below.
            var aliveState = (bool) someObject;
            _aliveGameObject.SetActive(aliveState);
        }

        private void SetRankTextState(object someObject)
        {
            var rankState = (bool) someObject;
            _rankGameObject.SetActive(rankState);
        }

        private void SetNickname(object someObject)
        {
            _nicknameValue = (string) someObject;
            UpdateNicknameText();
        }

        private void SetAlive(object someObject)
        {
            _aliveValue = (int) someObject;
            UpdateAliveText();
        }

        private void SetKilled(object someObject)
        {
            _killedValue = (int) someObject;
            UpdateKilledText();
        }

        private void SetRank(object someObject)
        {
            var rankPair = (KeyValuePair<int, int>) someObject;
            _rankValue = rankPair.Key;
            // The rank pair's Value replaces the cached alive count, so a later alive-text
            // refresh, such as from Retranslate, shows that total.
            _aliveValue = rankPair.Value;
            UpdateRankText();
        }

        private void SetTranslator(object someObject)
        {
            // Uses as, so a payload that is not an ITranslator leaves the field null and
            // CreateTranslate then throws a NullReferenceException.
            _translator = someObject as ITranslator;

            CreateTranslate();
        }

        /// <summary>
        /// The payload is ignored; labels are fetched again and all four cached texts are rebuilt
        /// in the new language.
        /// </summary>
        private void Retranslate(object someObject)
        {
            CreateTranslate();
            UpdateNicknameText();
            UpdateAliveText();
            UpdateKilledText();
            UpdateRankText();
        }

        private void CreateTranslate()
        {
            _translateAlive = _translator.Get("ALIVE");
            _translateNickname = _translator.Get("NICKNAME");
            _translateKilled = _translator.Get("KILLED");
            _translateRank = _translator.Get("RANK");
        }

        private void UpdateNicknameText()
        {
            _nicknameText.text = _translateNickname + ": " + _nicknameValue;
        }

        private void UpdateAliveText()
        {
            _aliveText.text = _translateAlive + ": " + _aliveValue;
        }

        private void UpdateKilledText()
        {
            _killedText.text = _translateKilled + ": " + _killedValue;
        }

        private void UpdateRankText()
        {
            // With a rank of 3 and a total of 12 the text ends in ': 3/12' after the translated
            // label.
            _rankText.text = $"{_translateRank}: {_rankValue}/{_aliveValue}";
        }

        private void SetHpText(object someObject)
        {
            _hpText.text = (string) someObject;
        }

        private void SetHpBar(object someObject)
        {
            // Expects the HP ratio, current over maximum, as a float.
            _hpFillImage.fillAmount = (float) someObject;
        }

        public void OnDestroy()
        {
            // Null-conditional because OnDestroy can run on a view whose BinderInitialize was
            // never called.
            _binder?.Dispose();
        }
    }
}
