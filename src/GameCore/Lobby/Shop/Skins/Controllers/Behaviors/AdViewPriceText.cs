/*
 * Builds a progress-style price label for a skin: the storage's progress for that skin name over
 * the skin's CurrencyValue, so progress 3 against a value of 5 shows 3/5.
 */
using GameCore.Lobby.Shop.Skins.Controllers.Behaviors.Interfaces;
using GameCore.Lobby.Shop.Skins.Interfaces;
using General.SkinsDataProvider.Data;

namespace GameCore.Lobby.Shop.Skins.Controllers.Behaviors
{
    public class AdViewPriceText : IGetViewPriceText
    {
        private readonly IShopSkinsStorage _shopSkinsStorage;
        
        public AdViewPriceText(IShopSkinsStorage shopSkinsStorage)
        {
            _shopSkinsStorage = shopSkinsStorage;
        }

        public string GetPriceText(ShopSkinData skinData)
        {
            return $"{_shopSkinsStorage.GetGetProgress(skinData.Name)}/{skinData.CurrencyValue}";
        }
    }
}
