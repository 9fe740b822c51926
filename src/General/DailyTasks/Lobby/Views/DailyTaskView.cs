/*
 * Presents one daily task row that switches between two states. The locked state shows only a
 * countdown, and the unlocked state shows a caption, progress bar, reward and one action button.
 * The window controller sets these parts through the methods below and reuses the same button for
 * Take and Skip by swapping its callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace General.DailyTasks.Lobby.Views
{
    public class DailyTaskView : MonoBehaviour
    {
        [Header("Areas")]
        [SerializeField]
        private GameObject _iconArea;
        
        [SerializeField]
        private GameObject _lockArea;
        
        [SerializeField]
        private GameObject _contentArea;
        
        [SerializeField]
        private Text _lockTimerText;
        
        [Header("Info")]
        [SerializeField]
        private Text _captionText;
        
        [SerializeField]
        private Text _progressText;
        
        [SerializeField]
        private Image _progressFill;

        [Header("Reward")]
        [SerializeField]
        private Image _rewardImage;
        
        [SerializeField]
        private Text _rewardValue;
        
        [Header("Action area")]
        [SerializeField]
        private Text _skipTimer;
        
        [SerializeField]
        private Text _actionButtonText;
        
        [SerializeField]
        private Button _actionButton;

        public void SetActionCallback(Action callback)
        {
            // Clearing first keeps exactly one action on the button, so a re-render replaces the
            // callback rather than adding another.
            _actionButton.onClick.RemoveAllListeners();
            _actionButton.onClick.AddListener(callback.Invoke);
        }
        
        public void SetLockState(bool state)
        {
            _iconArea.SetActive(!state);
            _contentArea.SetActive(!state);
            _lockArea.SetActive(state);
        }
        
        public void SetLockInfo(string timerText)
        {
            _lockTimerText.text = timerText;
        }
        
        public void SetInfo(string caption, string progressText, float progressValue)
        {
            _captionText.text = caption;
            _progressText.text = progressText;
            // The fill amount takes a fraction from 0 to 1.
            _progressFill.fillAmount = progressValue;
        }
        
        public void SetReward(Sprite icon, int value)
        {
            _rewardImage.sprite = icon;
            // Digits fill the pattern with a literal space before the last three, e.g. 1500 shows
            // as "1 500".
            _rewardValue.text = value.ToString("## ###");
        }

        public void SetSkipInfo(string timerText, string buttonText, bool skipButtonInteractable)
        {
            _skipTimer.text = timerText;
            _actionButtonText.text = buttonText;
            _actionButton.interactable = skipButtonInteractable;
        }
        
        public void SetTakeRewarInfo(string buttonText)
        {
            _skipTimer.text = string.Empty;
            _actionButtonText.text = buttonText;
            // Take is always clickable, unlike Skip, whose state comes from the caller.
            _actionButton.interactable = true;
        }
    }
}
