namespace General.AnalyticsEvents.Enums
{
    /// <summary>
    /// This is the only map, and also the default value.
    /// </summary>
    public enum EBattleFinishMap
    {
        GameOne
    }
}
