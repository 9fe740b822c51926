/*
 * Byte codes that identify network events, in a bot group starting at 100 and a dropped-item group
 * starting at 150. Receivers tell events apart only by code, so each constant needs a value no
 * other constant uses.
 */
namespace GameCore.Enums
{
    public class ENetworkEvents
    {
        /// <summary>
        /// BOTS
        /// </summary>

        #region BOTS

        public const byte BotList = 100;
        public const byte AddBot = 101;
        public const byte RemoveBot = 102;
        public const byte RemoveAllBots = 103;
        public const byte BotSpawn = 104;
        public const byte BotDie = 105;
        public const byte BotStatistic = 106;
        public const byte BotsHp = 107;
        public const byte BotChangeTargetCharacter = 108;
        public const byte BotChangeTargetPosition = 109;
        public const byte BotReload = 110;
        public const byte BotChangeMoveAiState = 111;
        /// <summary>
        /// Bot codes run from 100 to 116, with 112 not assigned to any constant here.
        /// </summary>
        public const byte BotChangeAimAiState = 113;
        public const byte BotAirdrop = 114;
        public const byte BotChangeWeapon = 115;
        public const byte BotChangeShotAvailable = 116;

        #endregion
        
        /// <summary>
        /// DROP
        /// </summary>
        
        #region DROP

        public const byte TakeDropItem = 150;
        public const byte CreateDropItem = 151;
        public const byte AddInnerItem = 152;
        public const byte RemoveInnerItem = 153;

        #endregion
    }
}
