/*
 * Game events: players joining, leaving and being killed, with kills split by weapon or headshot.
 */
namespace GameCore.Enums
{
    public enum EGameEvent
    {
        PlayerJoin,
        PlayerLeave,
        KillPlayer,
        PlayerKillDefault,
        PlayerKillMelee,
        PlayerKillPistol,
        PlayerKillRifle,
        PlayerKillShotgun,
        PlayerKillSniper,
        PlayerKillHeadshot
    }
}
