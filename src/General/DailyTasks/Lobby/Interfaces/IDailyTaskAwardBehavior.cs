using General.DailyTasks.General.Data;

namespace General.DailyTasks.Lobby.Interfaces
{
    /// <summary>
    /// Receives both the task data and its progress data in one call.
    /// </summary>
    public interface IDailyTaskAwardBehavior
    {
        void Award(DailyTaskData dailyTaskData, DailyTaskProgressData dailyTaskProgressData);
    }
}
