/*
 * Bot collection: add; remove by instance, id, at random or all; count; enumerate; look up by id;
 * hide all.
 */
using System.Collections.Generic;

namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotMediator
    {
        void AddBot(IBot bot);
        void RemoveBot(IBot bot);
        void RemoveBot(int id);
        void RemoveRandomBot();
        void RemoveAllBots();
        int BotCounts { get; }
        IEnumerable<IBot> GetBots();
        IBot GetBotById(int id);
        void HideAllBots();
    }
}
