namespace General.AnalyticsEvents.Enums
{
    /// <summary>
    /// Normal is the zero value, so an unset reason reads as Normal.
    /// </summary>
    public enum EBattleFinishReason
    {
        Normal, Leave, Disconnect, CloseGame
    }
}
