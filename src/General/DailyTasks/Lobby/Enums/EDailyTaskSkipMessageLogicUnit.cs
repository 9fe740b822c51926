namespace General.DailyTasks.Lobby.Enums
{
    /// <summary>
    /// Events exchanged through the binder between the skip message logic and its view.
    /// </summary>
    public enum EDailyTaskSkipMessageLogicUnit
    {
        Show, Close, ButtonApplyPress, ButtonCancelPress
    }
}
