/*
 * Keeps the number of Deathmatch bots in line with the number of characters by reacting to players
 * joining and leaving the character storage. Only the master client acts. A player who leaves is
 * replaced by a new bot while the round runs and both limits allow it. A player who joins and
 * pushes the total over the maximum causes one bot to be removed. Nothing happens until
 * Initialization subscribes the two handlers.
 */
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using Network.Interfaces;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotDeathmatchController : IBotDeathmatchController
    {
        private readonly ICharactersStorage _charactersStorage;
        private readonly IBotManager _botManager;
        private readonly INetworkProperties _networkProperties;
        private readonly IGameRoundController _gameRoundController;
        /// <summary>
        /// Target bot count and overall character cap, both read once from config at construction.
        /// </summary>
        private readonly int _bots;
        private readonly int _max;

        public BotDeathmatchController(
            ICharactersStorage charactersStorage,
            IBotManager botManager,
            INetworkProperties networkProperties,
            IConfigsProvider configsProvider,
            IGameRoundController gameRoundController)
        {
            _charactersStorage = charactersStorage;
            _botManager = botManager;
            _networkProperties = networkProperties;
            _gameRoundController = gameRoundController;

            _bots = configsProvider.GetIntegerValue(EConfigProperty.BotsCountInDeathmatch);
            _max = configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch);
        }

        public void Initialization()
        {
            _charactersStorage.OnAddPlayer += CharactersStorageOnAddPlayer;
            _charactersStorage.OnRemovePlayer += CharactersStorageOnRemovePlayer;
        }

        private void CharactersStorageOnRemovePlayer(IPlayer player)
        {
            // All four conditions must hold. Example with _max 10 and _bots 6: after a player
            // leaves, 9 characters and 5 bots lead to one new bot, while 10 characters or 6 bots
            // lead to none.
            var needToAddNewBot = _networkProperties.LocalPlayerIsMaster &&
                                  _gameRoundController.RoundInProgress &&
                                  _charactersStorage.CharactersCount < _max &&
                                  _botManager.BotsCount < _bots;

            if (needToAddNewBot)
                _botManager.CreateSpawnDetmatchBot();
        }

        private void CharactersStorageOnAddPlayer(IPlayer player)
        {
            // At most one bot is removed per join, so the total only returns under the cap if a
            // single removal is enough.
            if (_networkProperties.LocalPlayerIsMaster && _charactersStorage.CharactersCount > _max)
                _botManager.RemoveRandomBot();
        }
    }
}
