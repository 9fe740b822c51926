/*
 * Plain data for one shop skin, filled from JSON by SkinsDataProvider and handed to currency and
 * purchase code through its two interfaces.
 */
using General.SkinsDataProvider.Interfaces;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using PluginWrappers.IAPs.Interfaces;
using System;
using UnityEngine;

namespace General.SkinsDataProvider.Data
{
    public class ShopSkinData : ICurrencyEntity, IPurchasedItem
    {
        /// <summary>
        /// GetShopSkinDataBySKU matches on this value.
        /// </summary>
        public string SKU { get; set; }
        public string Name { get; set; }
        public Action Purchase { get; set; }
        public Sprite Icon { get; set; }
        public Material Hands { get; set; }
        public GameObject Model { get; set; }
        public ECurrencyType CurrencyType { get; set; }
        public bool IsDefault { get; set; }
        public int CurrencyValue { get; set; }
        public int SortId { get; set; }
    }
}
