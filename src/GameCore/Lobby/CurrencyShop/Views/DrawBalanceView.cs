/*
 * Shows soft and hard currency balances in two Text fields. Initialize subscribes to the currency
 * storage's OnChange and writes both current values, after which each change event updates the
 * matching text. OnDestroy unsubscribes.
 */
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.CurrencyShop.Views
{
    public class DrawBalanceView : MonoBehaviour
    {
        [SerializeField] private Text _softCurrencyCountText = default;
        [SerializeField] private Text _hardCurrencyCountText = default;
        
        private ICurrencyStorage _currencyStorage;

        public void Initialize(ICurrencyStorage currencyStorage)
        {
            _currencyStorage = currencyStorage;
            _currencyStorage.OnChange += CurrencyChange;

            SetSoftCurrencyCount(currencyStorage.GetCurrency(ECurrencyType.Soft));
            SetHardCurrencyCount(currencyStorage.GetCurrency(ECurrencyType.Hard));
        }

        private void CurrencyChange(ECurrencyType currencyType, int value)
        {
            // Currency types other than Soft and Hard are ignored.
            switch (currencyType)
            {
                case ECurrencyType.Soft:
                    SetSoftCurrencyCount(value);
                    break;
                case ECurrencyType.Hard:
                    SetHardCurrencyCount(value);
                    break;
            }
        }

        private void SetSoftCurrencyCount(int value)
        {
            if (_softCurrencyCountText != null)
            {
                // The space in the format is a literal, not a culture group separator, so 1234
                // shows as "1 234".
                _softCurrencyCountText.text = value.ToString("# ##0");
            }
        }

        private void SetHardCurrencyCount(int value)
        {
            if (_hardCurrencyCountText != null)
            {
                _hardCurrencyCountText.text = value.ToString("# ##0");
            }
        }

        private void OnDestroy()
        {
            // Assumes Initialize has run; otherwise _currencyStorage is null here.
            _currencyStorage.OnChange -= CurrencyChange;
        }
    }
}
