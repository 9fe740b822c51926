/*
 * Settable-property shape of one task definition, filled by LitJson through the parameterless
 * constructor. Value is the target that AddProgress compares progress against, and Rank chooses
 * the slot a task can occupy.
 */
using GameCore.Currency.Enums;
using General.DailyTasks.General.Enums;

namespace General.DailyTasks.General.Data
{
    public class DailyTaskData
    {
        public DailyTaskData()
        { }

        public int Id { get; set; }
        public EDailyTasksType TaskType { get; set; }
        public int Rank { get; set; }
        public int Value { get; set; }
        public bool FullValueForDone { get; set; }
        public int RewardValue { get; set; }
        public ECurrencyType RewardType { get; set; }
        public ECurrencyType SkipType { get; set; }
        public int SkipCost { get; set; }
        public int SkipTimeMinutes { get; set; }
        public bool Enabled { get; set; }
    }
}
