namespace General.AnalyticsEvents.Enums
{
    /// <summary>
    /// BuyItem is the zero value, so an unset category reads as BuyItem.
    /// </summary>
    public enum ESoftCurrencyCategory
    {
        BuyItem, BuySoft, Reward
    }
}
