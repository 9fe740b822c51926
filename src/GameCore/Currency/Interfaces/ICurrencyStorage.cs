/*
 * Contract for currency balances: read and add amounts by type, and spend or check an amount given
 * either as a type and value or as an ICurrencyEntity. It also provides icons and display text and
 * declares Load. OnChange passes a currency type and an integer value.
 */
using GameCore.Currency.Enums;
using UnityEngine;

namespace GameCore.Currency.Interfaces
{
    public interface ICurrencyStorage
    {
        event CurrencyChangeDelegate OnChange;

        int GetCurrency(ECurrencyType currencyType);
        Sprite GetCurrencyIcon(ECurrencyType currencyType);
        string GetCurrencyText(ICurrencyEntity currencyEntity);
        void AddCurrency(ECurrencyType currencyType, int value);
        void SpendCurrency(ICurrencyEntity currencyEntity);
        void SpendCurrency(ECurrencyType currencyType, int value);
        bool HaveCurrencyForCost(ICurrencyEntity currencyEntity);
        bool HaveCurrencyForCost(ECurrencyType currencyType, int value);
        void Load();
    }
}
