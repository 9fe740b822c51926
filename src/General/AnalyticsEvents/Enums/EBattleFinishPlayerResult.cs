namespace General.AnalyticsEvents.Enums
{
    /// <summary>
    /// NoResult is the zero value, so an unset result reads as NoResult.
    /// </summary>
    public enum EBattleFinishPlayerResult
    {
        NoResult, Win, Lose
    }
}
