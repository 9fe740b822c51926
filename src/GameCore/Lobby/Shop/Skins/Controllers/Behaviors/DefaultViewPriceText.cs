/*
 * Builds a skin's price label by handing the whole skin data to the currency storage, which
 * produces the text; this class keeps no state besides that storage.
 */
using GameCore.Currency.Interfaces;
using GameCore.Lobby.Shop.Skins.Controllers.Behaviors.Interfaces;
using General.SkinsDataProvider.Data;

namespace GameCore.Lobby.Shop.Skins.Controllers.Behaviors
{
    public class DefaultViewPriceText : IGetViewPriceText
    {
        private readonly ICurrencyStorage _currencyStorage;

        public DefaultViewPriceText(ICurrencyStorage currencyStorage)
        {
            _currencyStorage = currencyStorage;
        }

        public string GetPriceText(ShopSkinData skinData)
        {
            return _currencyStorage.GetCurrencyText(skinData);
        }
    }
}
