/*
 * Pairs one currency type with an integer amount, as the spend and cost checks take it.
 */
using GameCore.Currency.Enums;

namespace GameCore.Currency.Interfaces
{
    public interface ICurrencyEntity
    {
        ECurrencyType CurrencyType { get; }
        int CurrencyValue { get; }
    }
}
