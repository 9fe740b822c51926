namespace General.DailyTasks.Lobby.Enums
{
    /// <summary>
    /// Binder events for the daily tasks window; its only event is AttachObject.
    /// </summary>
    public enum EDailyTasksWindowLogicUnit
    {
        AttachObject
    }
}
