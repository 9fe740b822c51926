/*
 * Displays one bank pack as a tile: icon, amount with any bonus, store price and a buy button. The
 * controller sets its content through setters and refreshes the localized words through
 * UpdateTranslation.
 */
using PluginWrappers.Localization.Interfaces;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.Shop.Bank.Views
{
    public class ShopIAPView : MonoBehaviour
    {
        [SerializeField]
        private Text _amountText;

        [SerializeField]
        private Text _priceText;

        [SerializeField]
        private Image _iconImage;

        [SerializeField]
        private Button _buyButton;

        private ITranslator _translator;
        private int _amount;
        private int _bonus;
        /// <summary>
        /// Amount without the bonus, derived in SetAmountText.
        /// </summary>
        private int _baseAmount;


        public bool IsButtonBuyEnable
        {
            set => _buyButton.interactable = value;
            get => _buyButton.interactable;
        }

        public void SetBuyCallback(Action onBuy)
        {
            // Old listeners are removed so that reusing a pooled tile does not fire a previous
            // pack's purchase.
            _buyButton.onClick.RemoveAllListeners();
            _buyButton.onClick.AddListener(onBuy.Invoke);
        }

        public void SetTranslator(ITranslator translator)
        {
            _translator = translator;
        }

        public void SetAmountText(int amount, int bonus)
        {
            _amount = amount;
            _bonus = bonus;
            _baseAmount = _amount - _bonus;

            UpdateText();
        }

        public void SetIcon(Sprite icon)
        {
            _iconImage.sprite = icon;
        }

        public void SetPriceText(string price)
        {
            _priceText.text = price;
        }

        public void SetBuyButtonEnable(bool enable)
        {
            _buyButton.interactable = enable;
        }

        public void UpdateTranslation()
        {
            UpdateText();
        }

        private void UpdateText()
        {
            // The format puts a space before the last three digits, so 1200 shows as 1 200 and
            // 1000000 as 1000 000. With a bonus, the first line splits base and bonus and the
            // second shows the total.
            _amountText.text = _bonus > 0
                                   ? $"{_baseAmount:## ###} + {_bonus:## ###} {_translator.Get("FREE")}\n<color=yellow>{_translator.Get("TOTAL")} {_amount:## ###}!</color>"
                                   : $"<color=yellow>{_amount:## ###}!</color>";
        }
    }
}
