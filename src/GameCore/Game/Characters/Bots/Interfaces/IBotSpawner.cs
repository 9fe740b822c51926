/*
 * Spawns bots, optionally invulnerable or in a landing area, and configures their respawn.
 */
namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotSpawner
    {
        void ConfigureBotRespawn(IBot bot);
        void SpawnBot(IBot bot, bool invulnerability);
        void SpawnBotInLangingArea(IBot bot);
    }
}
