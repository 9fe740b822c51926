namespace General.AnalyticsEvents.Enums
{
    /// <summary>
    /// This is the only source, and also the default value.
    /// </summary>
    public enum EBankOpenSource
    {
        MainScreen
    }
}
