/*
 * Keys exchanged through the battle results binder: commands that show, hide and fill the results
 * window, its reward window and its danger section, plus members ending in ButtonPress that name
 * button presses.
 */
namespace GameCore.Game.BattleResults.Enums
{
    public enum EBattleResultsLogicUnit
    {
        Show,
        Hide,
        SetPlayer,
        SetRankText,
        SetKillsText,
        SetRewardText,
        SetRewardButtonState,
        SetHeaderText,
        SetRankTextColor,
        SetHeaderTextColor,
        OpenRewardWindow,
        CloseRewardWindow,
        SetDangerSectionState,
        SetDangerRewardText,
        SetTotalDangerText,
        RewardButtonPress,
        TakeDoubleRewardButtonPress,
        OkButtonPress,
        CloseButtonPress
    }
}
