using System.Collections.Generic;
using GameCore.Lobby.Shop.Bank.Data;

namespace GameCore.Lobby.Shop.Bank.Interfaces
{
    public interface IShopIAPsDataProvider
    {
        /// <summary>
        /// Takes the resource path of the IAP JSON file. Call it before reading the data.
        /// </summary>
        void LoadData(string iapsJsonPath);
        IEnumerable<ShopIAPData> GetShopIAPDatas();
    }
}
