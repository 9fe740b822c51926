/*
 * Declares lookups of a regular and a big Sprite for each ECurrencyType.
 */
using GameCore.Currency.Enums;
using UnityEngine;

namespace GameCore.Lobby.IconsDataProvider.Interfaces
{
    public interface IIconsDataProvider
    {
        Sprite GetCurrencyBigSprite(ECurrencyType currencyType);
        Sprite GetCurrencySprite(ECurrencyType currencyType);
    }
}
