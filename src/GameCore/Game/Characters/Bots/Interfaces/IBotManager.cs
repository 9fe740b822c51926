/*
 * Creates and spawns deathmatch or survival bots, either with defaults or with an explicit id and
 * local flag. It also removes, lists and looks up bots by id.
 */
using System.Collections.Generic;

namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotManager
    {
        int BotsCount { get; }
        IBot CreateSpawnDetmatchBot();
        IBot CreateSpawnDetmatchBot(int id, bool isLocal);
        IBot CreateSpawnSurvivalBot();
        IBot CreateSpawnSurvivalBot(int id, bool isLocal);
        void RemoveRandomBot();
        void RemoveAllBots();
        void RemoveBot(int id);
        IEnumerable<IBot> GetBots();
        IBot GetBotById(int id);
    }
}
