/*
 * In-app purchase controller that is initialized with SKUs and registers purchasable items. It
 * restores purchases, looks up prices as text or as an ISO string plus a decimal value, and buys
 * by product id, with results passed to callbacks.
 */
using System;
using System.Collections.Generic;
using PluginWrappers.IAPs.Data;
using PluginWrappers.IAPs.Interfaces;

namespace PluginWrappers.IAPs.Interface
{
    public interface IIAPController : IDisposable
    {
        bool IsRestoringPurchases { get; }
        void Initialize(IEnumerable<ShopPurchaseData> sku);
        void RegisterPurchase(IPurchasedItem purchasedItem);
        void Restore(Action<bool> result);
        void GetPriceString(string productID, Action<bool, string> onPriced);
        void GetPriceIsoAndValue(string productID, Action<bool, string, decimal> onPriced);
        void Purchase(string productID, Action<bool> onPurchased);
    }
}
