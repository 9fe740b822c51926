/*
 * Passive results table view: each binder event carries one value that a handler writes straight
 * into a text, colour or active state on the UI, and each button press is sent back through the
 * binder as an event. It shows the rank, kills and reward, a bonus reward window and a danger
 * section that can be toggled. All decisions about what to show are left to the controller that
 * raises the events, and the view is ready only after BinderInitialize has run.
 */
using GameCore.Game.BattleResults.Enums;
using GameCore.Game.Characters.Player.Interfaces;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.BattleResults.Views
{
    public class BattleResultsView : MonoBehaviour, IView<EBattleResultsLogicUnit>
    {
        [SerializeField] private GameObject _battleResultsTable;

        [SerializeField] private Text _rankText;
        [SerializeField] private Text _killsText;
        [SerializeField] private Text _rewardText;
        [SerializeField] private Button _okButton;
        [SerializeField] private Button _rewardButton;
        
        /// <summary>
        /// Bonus reward prompt; OpenRewardWindow fills its text before making it visible.
        /// </summary>
        [SerializeField] private GameObject _rewardWindow;
        [SerializeField] private Text _rewardWithBonusText;
        [SerializeField] private Button _takeRewardButton;

        [SerializeField] private GameObject _dangerSection;
        [SerializeField] private Text _dangerRewardText;
        [SerializeField] private Text _totalDangerText;
        [SerializeField] private Text _headerText;
        [SerializeField] private Image _playerSkinImage;
        [SerializeField] private Button _closeButton;
        
        private IPlayer _player;
        private IBinder<EBattleResultsLogicUnit> _binder;

        /// <summary>
        /// Each logic unit maps to one handler, and the sender must match its payload type: string
        /// for texts, Color for colours, bool for states. A payload of any other type makes the
        /// cast throw.
        /// </summary>
        public void BinderInitialize(IBinder<EBattleResultsLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBattleResultsLogicUnit.Show, Show);
            _binder.AddListenerObject(EBattleResultsLogicUnit.Hide, Hide);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetRankText, SetRankText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetKillsText, SetKillsText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetRewardText, SetRewardText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.OpenRewardWindow, OpenRewardWindow);
            _binder.AddListenerObject(EBattleResultsLogicUnit.CloseRewardWindow, CloseRewardWindow);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetDangerSectionState, SetDangerSectionState);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetDangerRewardText, SetDangerRewardText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetTotalDangerText, SetTotalDangerText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetRewardButtonState, SetRewardButtonState);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetHeaderText, SetHeaderText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetRankTextColor, SetRankTextColor);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetHeaderTextColor, SetHeaderTextColor);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetPlayer, SetPlayer);

            // Buttons only forward presses; the take-reward button sends
            // TakeDoubleRewardButtonPress.
            _okButton.onClick.AddListener(() => _binder.InvokeEvent(EBattleResultsLogicUnit.OkButtonPress));
            _rewardButton.onClick.AddListener(() => _binder.InvokeEvent(EBattleResultsLogicUnit.RewardButtonPress));
            _takeRewardButton.onClick.AddListener(() => _binder.InvokeEvent(EBattleResultsLogicUnit.TakeDoubleRewardButtonPress));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(EBattleResultsLogicUnit.CloseButtonPress));
        }

        private void SetPlayer(object someObject)
        {
            // Uses as, so a payload that is not an IPlayer leaves the field null rather than
            // throwing.
            _player = someObject as IPlayer;
        }

        private void SetDangerRewardText(object someObject)
        {
            _dangerRewardText.text = (string) someObject;
        }

        private void SetTotalDangerText(object someObject)
        {
            _totalDangerText.text = (string) someObject;
        }

        private void Show(object someObject)
        {
            _battleResultsTable.SetActive(true);
        }

        private void Hide(object someObject)
        {
            _battleResultsTable.SetActive(false);
        }

        private void SetRankText(object someObject)
        {
            _rankText.text = (string) someObject;
        }
        
        private void SetRankTextColor(object someObject)
        {
            _rankText.color = (Color) someObject;
        }

        private void SetKillsText(object someObject)
        {
            _killsText.text = (string) someObject;
        }

        private void SetRewardText(object someObject)
        {
            _rewardText.text = (string) someObject;
        }

        private void SetRewardButtonState(object someObject)
        {
            // Toggles the whole button object, so a hidden reward button cannot be pressed.
            _rewardButton.gameObject.SetActive((bool)someObject);
        }

        private void SetHeaderText(object someObject)
        {
            _headerText.text = (string) someObject;
        }

        private void SetHeaderTextColor(object someObject)
        {
            _headerText.color = (Color) someObject;
        }

        private void OpenRewardWindow(object someObject)
        {
            // Text is set before activation so the window never appears with the previous value.
            _rewardWithBonusText.text = (string) someObject;
            _rewardWindow.SetActive(true);
        }

        private void CloseRewardWindow(object someObject)
        {
            _rewardWindow.SetActive(false);
        }

        private void SetDangerSectionState(object someObject)
        {
            // Unboxing needs a bool payload; a null payload would throw here.
            bool state = (bool)someObject;
            _dangerSection.SetActive(state);
        }

        public void OnDestroy()
        {
            // Null-conditional for views destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
