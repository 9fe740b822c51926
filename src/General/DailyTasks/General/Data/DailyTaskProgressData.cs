/*
 * Mutable per-rank progress record that LitJson writes to and reads from PlayerPrefs. TaskId links
 * it to a DailyTaskData definition whose Value caps Progress.
 */
using System;

namespace General.DailyTasks.General.Data
{
    public class DailyTaskProgressData
    {
        public DailyTaskProgressData()
        { }

        public int Rank { get; set; }
        public int TaskId { get; set; }
        public int Progress { get; set; }
        public int TargetProgress { get; set; }
        public bool FullValueForDone { get; set; }
        public DateTime? CreateTaskTime { get; set; }
        public DateTime? StartTimerTime { get; set; }
    }
}
