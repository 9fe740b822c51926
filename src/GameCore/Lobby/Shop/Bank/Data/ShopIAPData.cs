/*
 * Holds one bank pack's store SKU, the total soft currency granted, the bonus part of that total
 * and the tile icon.
 */
using PluginWrappers.IAPs.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Lobby.Shop.Bank.Data
{
    public class ShopIAPData : IPurchasedItem
    {
        #region PublicProperties

        public string SKU { get; set; }

        public Action Purchase { get; set; }

        public int SoftAmount { get; set; }

        public int Bonus { get; set; }

        public Sprite Icon { get; set; }

        #endregion
    }
}
