/*
 * Signature for a currency change: one currency type and one integer value.
 */
using GameCore.Currency.Enums;

namespace GameCore.Currency.Interfaces
{
    public delegate void CurrencyChangeDelegate(ECurrencyType currencyType, int value);
}
