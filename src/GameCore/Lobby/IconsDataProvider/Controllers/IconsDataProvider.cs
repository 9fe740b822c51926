/*
 * Loads currency icon sprites from Resources by a path built from the currency enum name. Each
 * loaded sprite is kept in a per-instance cache keyed by path, so each path is loaded at most
 * once.
 */
using System.Collections.Generic;
using GameCore.Currency.Enums;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.IconsDataProvider.Controllers
{
    public class IconsDataProvider : IIconsDataProvider
    {
        private const string PathForCurrency = "CurrencyIcons/";
        private const string SufixBigCurrency = "Big";

        private Dictionary<string, Sprite> _cacheSprite;

        public IconsDataProvider()
        {
            _cacheSprite = new Dictionary<string, Sprite>();
        }

        public Sprite GetCurrencyBigSprite(ECurrencyType currencyType)
        {
            // For a currency value named X this path is "CurrencyIcons/XBig", while the plain icon
            // path is "CurrencyIcons/X".
            var path = PathForCurrency + currencyType + SufixBigCurrency;
            return GetSpriteInternal(path);
        }

        public Sprite GetCurrencySprite(ECurrencyType currencyType)
        {
            var path = PathForCurrency + currencyType;
            return GetSpriteInternal(path);
        }


        private Sprite GetSpriteInternal(string path)
        {
            // A path that loads nothing is cached as null too, so later calls return null without
            // loading again.
            if (!_cacheSprite.ContainsKey(path))
            {
                _cacheSprite.Add(path, Resources.Load<Sprite>(path));
            }

            return _cacheSprite[path];
        }
    }
}
