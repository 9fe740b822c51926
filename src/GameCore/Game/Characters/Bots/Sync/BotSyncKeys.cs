/*
 * Byte keys naming bot values such as position, HP and weapon data for synchronization; each value
 * from 0 to 13 is used once, so a new key needs an unused value.
 */
namespace GameCore.Game.Characters.Bots.Sync
{
    public class BotSyncKeys
    {
        public const byte Id = 0;

        public const byte Position = 1;
        public const byte Rotation = 2;

        public const byte KillerId = 3;
        public const byte Assists = 4;

        public const byte Statistic = 5;

        public const byte Target = 6;
        public const byte TargetPosition = 7;

        public const byte BotHP = 8;
        public const byte BotStopTime = 9;

        public const byte HitType = 10;
        public const byte WeaponType = 11;
        public const byte WeaponKey = 12;

        public const byte BoolState = 13;
    }
}
