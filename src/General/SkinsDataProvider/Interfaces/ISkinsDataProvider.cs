using System.Collections.Generic;
using General.SkinsDataProvider.Data;
using UnityEngine;

namespace General.SkinsDataProvider.Interfaces
{
    /// <summary>
    /// GetShopSkinDataByName and LoadData exist only on the concrete SkinsDataProvider.
    /// </summary>
    public interface ISkinsDataProvider
    {
        ShopSkinData GetShopSkinDataBySKU(string sku);
        IEnumerable<ShopSkinData> GetShopSkinDatas();
        Material GetMaterilHands(string name);
    }
}
