namespace GameCore.Lobby.Shop.Bank.Enums
{
    /// <summary>
    /// Open is the zero value, so a default-initialized field of this type reads as Open.
    /// </summary>
    public enum EShopBankLogicUnit
    {
        Open, Close, OpenSkinsButtonPressed, CloseButtonPressed, AttachView
    }
}
