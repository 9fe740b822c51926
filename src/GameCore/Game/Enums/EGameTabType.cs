/*
 * Tab kinds: players table, bot manager UI and network stats.
 */
namespace GameCore.Game.Enums
{
    public enum EGameTabType
    {
        PlayersTableTab,
        BotManagerUiTab,
        NetworkStatsTab
    }
}
