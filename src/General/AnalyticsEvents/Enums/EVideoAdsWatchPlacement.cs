namespace General.AnalyticsEvents.Enums
{
    /// <summary>
    /// BattleResult is the zero value, so an unset placement reads as BattleResult.
    /// </summary>
    public enum EVideoAdsWatchPlacement
    {
        BattleResult, MainScreen
    }
}
