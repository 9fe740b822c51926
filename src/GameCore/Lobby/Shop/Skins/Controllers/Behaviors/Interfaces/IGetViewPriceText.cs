using General.SkinsDataProvider.Data;

namespace GameCore.Lobby.Shop.Skins.Controllers.Behaviors.Interfaces
{
    /// <summary>
    /// Builds the price label for one skin. Each implementation chooses its own format.
    /// </summary>
    public interface IGetViewPriceText
    {
        string GetPriceText(ShopSkinData skinData);
    }
}
