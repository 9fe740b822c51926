/*
 * Shop list entry for one skin, filled in by its controller through setters. It shows either the
 * buy button or the select button depending on ownership. It remembers the skin name and selection
 * state so Retranslate can rebuild the localized texts. SetTranslator must be called before
 * SetName or SetSelectedState, since both read the translator.
 */
using System;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.Shop.Skins.Views
{
    public class ShopSkinView : MonoBehaviour
    {
        [SerializeField] private Text _skinNameText;
        [SerializeField] private Image _skinIconImage;
        [SerializeField] private Image _priceImage;
        [SerializeField] private Text _priceText;
        [SerializeField] private Text _selectButtonText;
        [SerializeField] private Button _selectButton;
        [SerializeField] private Button _buyButton;

        private ITranslator _translator;
        private bool _selectState;
        private string _skinName;
        
        /// <summary>
        /// Drives only whether the buy button responds to clicks, not whether it is shown.
        /// </summary>
        public bool IsButtonBuyEnable
        {
            get => _buyButton.interactable;
            set => _buyButton.interactable = value;
        }
        public void SetSelectCallback(Action onSelect)
        {
            // Clearing listeners first makes a repeated call replace the callback instead of
            // adding another.
            _selectButton.onClick.RemoveAllListeners();
            _selectButton.onClick.AddListener(onSelect.Invoke);
        }

        public void SetBuyCallback(Action onBuy)
        {
            _buyButton.onClick.RemoveAllListeners();
            _buyButton.onClick.AddListener(onBuy.Invoke);
        }

        public void SetName(string skinName)
        {
            _skinName = skinName;
            // The localization key is SKIN_NAME_ followed by the skin name.
            _skinNameText.text = _translator.Get($"SKIN_NAME_{skinName}");
        }

        public void SetIcon(Sprite icon)
        {
            _skinIconImage.sprite = icon;
        }

        public void SetSelectedState(bool state)
        {
            _selectState = state;
            // The selected skin's button can't be pressed and reads SELECTED; the others read
            // SELECT.
            _selectButton.interactable = !state;
            _selectButtonText.text = !state ? _translator.Get("SELECT") : _translator.Get("SELECTED");
        }

        public void SetIsBuyedState(bool state)
        {
            // Owned skins show the select button and hide the buy button; unowned skins do the
            // reverse.
            _selectButton.gameObject.SetActive(state);
            _buyButton.gameObject.SetActive(!state);
        }

        public void SetPrice(Sprite icon, string priceText)
        {
            _priceImage.sprite = icon;
            // A null icon hides the price image, leaving only the text.
            _priceImage.gameObject.SetActive(icon != null);
            _priceText.text = priceText;
        }

        public void SetTranslator(ITranslator translator)
        {
            _translator = translator;
        }

        public void Retranslate()
        {
            SetSelectedState(_selectState);
            SetName(_skinName);
        }
    }
}
