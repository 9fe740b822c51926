namespace GameCore.Lobby.Shop.Skins.Enums
{
    /// <summary>
    /// Member order fixes the underlying integer values, so new members belong at the end.
    /// </summary>
    public enum EShopSkinsLogicUnit
    {
        Open, Close, OpenBankButtonPressed, CloseButtonPressed, RestorePurchasesPressed,
        RestoreButtonEnable, AttachSkinView, AttachSkinModel
    }
}
