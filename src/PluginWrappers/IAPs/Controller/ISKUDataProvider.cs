/*
 * Loads SKU definitions from a path and returns them as ShopPurchaseData.
 */
using System.Collections.Generic;
using PluginWrappers.IAPs.Data;

namespace PluginWrappers.IAPs.Controller
{
    public interface ISKUDataProvider
    {
        void LoadData(string ammoJsonPath);
        IEnumerable<ShopPurchaseData> GetAllSKU();
    }
}
