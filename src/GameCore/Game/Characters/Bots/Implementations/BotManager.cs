/*
 * Creates and removes bots. Each create method runs the same pipeline through the factory,
 * builder, spawner and mediator, and the remove and lookup calls forward to the mediator that owns
 * the bot list. The order matters: the builder needs the bot from the factory, spawning needs a
 * built bot, and the bot is added to the count only after it has spawned.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Enums;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotManager : IBotManager
    {
        private readonly IBotSpawner _botSpawner;
        private readonly IBotFactory _botFactory;
        private readonly IBotBuilder _botBuilder;
        private readonly IBotMediator _botMediator;

        public BotManager(
            IBotSpawner botSpawner,
            IBotFactory botFactory,
            IBotBuilder botBuilder,
            IBotMediator botMediator)
        {
            _botSpawner = botSpawner;
            _botFactory = botFactory;
            _botBuilder = botBuilder;
            _botMediator = botMediator;
        }

        public int BotsCount => _botMediator.BotCounts;

        public IBot CreateSpawnDetmatchBot()
        {
            var bot = _botFactory.CreateLocalBot(EGameMode.Deathmatch);
            _botBuilder.BuildDetmatchBot(bot);
            // Deathmatch bots have respawn configured before their first spawn.
            _botSpawner.ConfigureBotRespawn(bot);
            _botSpawner.SpawnBot(bot, false);
            _botMediator.AddBot(bot);
            return bot;
        }

        public IBot CreateSpawnDetmatchBot(int id, bool isLocal)
        {
            // When isLocal is true the given id is ignored and the factory draws a new one; only
            // remote bots keep the id that is passed in.
            var bot = isLocal
                ? _botFactory.CreateLocalBot(EGameMode.Deathmatch)
                : _botFactory.CreateRemoteBot(id, EGameMode.Deathmatch);

            _botBuilder.BuildDetmatchBot(bot);
            _botSpawner.ConfigureBotRespawn(bot);
            _botSpawner.SpawnBot(bot, false);
            _botMediator.AddBot(bot);
            return bot;
        }

        public IBot CreateSpawnSurvivalBot()
        {
            var bot = _botFactory.CreateLocalBot(EGameMode.Survival);
            _botBuilder.BuildSurvivalBot(bot);
            // Survival bots start in the landing area and get no respawn setup.
            _botSpawner.SpawnBotInLangingArea(bot);
            _botMediator.AddBot(bot);
            return bot;
        }

        public IBot CreateSpawnSurvivalBot(int id, bool isLocal)
        {
            var bot = isLocal
                ? _botFactory.CreateLocalBot(EGameMode.Survival)
                : _botFactory.CreateRemoteBot(id, EGameMode.Survival);

            _botBuilder.BuildSurvivalBot(bot);
            _botSpawner.SpawnBotInLangingArea(bot);
            _botMediator.AddBot(bot);
            return bot;
        }


        public void RemoveRandomBot()
        {
            _botMediator.RemoveRandomBot();
        }

        public void RemoveAllBots()
        {
            _botMediator.RemoveAllBots();
        }

        public void RemoveBot(int id)
        {
            _botMediator.RemoveBot(id);
        }

        public IEnumerable<IBot> GetBots()
        {
            return _botMediator.GetBots();
        }

        public IBot GetBotById(int id)
        {
            return _botMediator.GetBotById(id);
        }
    }
}
