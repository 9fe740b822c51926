namespace General.AnalyticsEvents.Enums
{
    /// <summary>
    /// BattleResults is the zero value, so an unset screen reads as BattleResults.
    /// </summary>
    public enum ESoftCurrencyScreen
    {
        BattleResults, Shop
    }
}
