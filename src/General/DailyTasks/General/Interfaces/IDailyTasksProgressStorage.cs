/*
 * Keeps progress on daily tasks: it is set up with Initialization, adds to a task type's count (by
 * 1 by default), replaces a progress record, lists the records and saves them.
 */
using System.Collections.Generic;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Enums;

namespace General.DailyTasks.General.Interfaces
{
    public interface IDailyTasksProgressStorage
    {
        void Initialization();
        IEnumerable<DailyTaskProgressData> GetDailyTaskProgressDatas();
        void AddProgress(EDailyTasksType taskType, int value = 1);
        void SaveTasks();
        void SetDailyTaskProgressData(DailyTaskProgressData progressData);
    }
}
