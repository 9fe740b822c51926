/*
 * Names seventeen kinds of daily task, one of which AddProgress takes. The members have no
 * explicit values, so they number 0 to 16 in order, and inserting or reordering one changes the
 * numbers of those after it.
 */
namespace General.DailyTasks.General.Enums
{
    public enum EDailyTasksType
    {
        PlayBattleRoyale, PlayDeatmatch, HitTheTopInBattleRoyale, HitTheTopInDeatmatch,
        KillEnemiesInBattleRoyale, KillEnemiesInDeatmatch, KillEnemiesWithMelee, MakeHeadshots,
        KillEnemiesWithPistolsInBatlleRoyale, KillEnemiesWithShotgunInBatlleRoyale, KillEnemiesWitchSniperRifleInBatlleRoyale,
        KillEnemiesWithRifleInBatlleRoyale, KillEnemiesWithSubmashineGunInBatlleRoyale, KillEnemiesWithMashineGunInBatlleRoyale,
        RecoverHpWithAidKitsInBatlleRoyale, OpenStartDropItem, OpenPlayerDropItem
    }
}
