/*
 * Loads daily task definitions from a JSON path and hands them out all together or by id.
 */
using System.Collections.Generic;
using General.DailyTasks.General.Data;

namespace General.DailyTasks.General.Interfaces
{
    public interface IDailyTasksDataProvider
    {
        void LoadData(string jsonPath);
        IEnumerable<DailyTaskData> GetAllDailyTasks();
        DailyTaskData GetDailyTaskById(int id);
    }
}
