/*
 * Creates local bots for the Polygon mode and chooses one of three AI logics by bot type. It
 * builds the same bot data as the deathmatch factory: a unique id from 1000 to 9998, a nickname
 * derived from the id, and aim dispersion based on the games count. Only the logic object is
 * registered with the Unity event mediator, since there is no separate executor. The logic is
 * disposed and unregistered when the bot raises OnDispose.
 */
using GameCore.Game.Characters.Bots.AI.Controllers.Polygon;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.AI.Model;
using GameCore.Game.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using GameCore.Game.Characters.Bots.Enums;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Containers;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using GameCore.Shared;
using General.Interfaces;
using General.UnityEventMediator;
using Random = UnityEngine.Random;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotFactoryPolygon : IBotFactoryPolygon
    {
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IBotNamesProvider _botNamesProvider;
        private readonly IInventoryFactory _inventoryFactory;
        private readonly ISpawnPointProviderPolygon _spawnPointProvider;
        private readonly IBotsDispersionDataProvider _botsDispersionDataProvider;
        private readonly SharedData _sharedData;

        public BotFactoryPolygon(
            ISpawnPointProviderPolygon spawnPointProvider,
            IBotsDispersionDataProvider botsDispersionDataProvider,
            ICharactersStorage charactersStorage,
            IUnityEventMediator unityEventMediator,
            IBotNamesProvider botNamesProvider,
            IInventoryFactory inventoryFactory,
            SharedData sharedData)
        {
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _botNamesProvider = botNamesProvider;
            _spawnPointProvider = spawnPointProvider;
            _inventoryFactory = inventoryFactory;
            _botsDispersionDataProvider = botsDispersionDataProvider;
            _sharedData = sharedData;
        }

        public IBot CreateBot(EBotPolygonType botType)
        {
            var id = GenerateId();
            // Every Polygon bot is local; this class has no remote path.
            return CreateBot(id, true, botType);
        }

        private IBot CreateBot(int id, bool isLocal, EBotPolygonType botType)
        {
            var nickname = _botNamesProvider.GetRandomBotNameById(id);
            var characterModel = new CharacterModel(nickname, 100);
            var botData = new Bot(
                id,
                isLocal,
                characterModel,
                new BotControllersContainer(),
                new WeaponsContainer(),
                new BotAiModel(EBotAiState.Moving, EBotAiState.FindsTarget),
                _inventoryFactory.CreateEmptyInventory());

            var gamesCount = _sharedData.GamesCount;
            var dispersion = _botsDispersionDataProvider.GetDispersion(gamesCount);
            botData.AiModel.SetLockTargetDispersion(dispersion);

            IBotAiLogic botAiLogic = null;
            // The StandBot and WayBot logics see only the bot itself, while AreaBot also receives
            // the character storage and the Polygon spawn point provider.
            if (botType == EBotPolygonType.StandBot)
            {
                botAiLogic = new BotPolygonStandAiLogic(botData);
            }
            else if (botType == EBotPolygonType.WayBot)
            {
                botAiLogic = new BotPolygonWayAiLogic(botData);
            }
            else if (botType == EBotPolygonType.AreaBot)
            {
                botAiLogic = new BotPolygonAreaAiLogic(botData, _charactersStorage, _spawnPointProvider);
            }

            _unityEventMediator.Register(botAiLogic);
            botData.OnDispose += () =>
            {
                botAiLogic.Dispose();
                _unityEventMediator.UnRegister(botAiLogic);
            };
            return botData;
        }

        private int GenerateId()
        {
            while (true)
            {
                // Same rule as in BotFactory: ids run from 1000 to 9998 and are drawn again until
                // no stored character has the id.
                var id = Random.Range(1000, 9999);
                if (_charactersStorage.GetCharacterById(id) == null) return id;
            }
        }
    }
}
