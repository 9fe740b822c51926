/*
 * Groups one task's definition, its mutable progress record and its row view. Completion means
 * progress has reached the target value.
 */
using General.DailyTasks.General.Data;
using General.DailyTasks.Lobby.Views;

namespace General.DailyTasks.Lobby.Controllers
{
    internal struct DailyTaskUpdatable
    {
        public DailyTaskData Data;
        public DailyTaskProgressData ProgressData;
        public DailyTaskView View;

        public bool IsCompleted => ProgressData.Progress >= Data.Value;
    }
}
