/*
 * Creates the data object of a Deathmatch or Survival bot and attaches its AI, without any scene
 * object; BotBuilder adds the view, controllers and weapons afterwards. Local bots get a fresh id
 * that no stored character uses, while remote bots reuse the id given to this client. The nickname
 * is derived from the id. Aim dispersion depends on the games count in shared data. The AI logic
 * and executor are registered with the Unity event mediator, and they are disposed and
 * unregistered through the bot's OnDispose event.
 */
using GameCore.Game.Characters.Bots.AI.Controllers;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.AI.Model;
using GameCore.Game.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Containers;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.DeathArea.Interfaces;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using GameCore.Shared;
using General.Interfaces;
using General.UnityEventMediator;
using Unity.API.Interfaces;
using Random = UnityEngine.Random;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotFactory : IBotFactory
    {
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IBotNamesProvider _botNamesProvider;
        private readonly ISpawnPointProviderPlayer _spawnPointProvider;
        private readonly ISpawnPointProviderLandingArea _spawnPointProviderLandingArea;
        private readonly IInventoryFactory _inventoryFactory;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDeathAreaController _deathAreaController;
        private readonly IBotsDispersionDataProvider _botsDispersionDataProvider;
        private readonly SharedData _sharedData;
        private readonly IUnityAPI _unityAPI;

        public BotFactory(
            ICharactersStorage charactersStorage,
            IUnityEventMediator unityEventMediator,
            IBotNamesProvider botNamesProvider,
            ISpawnPointProviderPlayer spawnPointProvider,
            ISpawnPointProviderLandingArea spawnPointProviderLandingArea,
            IInventoryFactory inventoryFactory,
            IDropItemMediator dropItemMediator,
            IDeathAreaController deathAreaController,
            IBotsDispersionDataProvider botsDispersionDataProvider,
            SharedData sharedData,
            IUnityAPI unityAPI)
        {
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _botNamesProvider = botNamesProvider;
            _spawnPointProvider = spawnPointProvider;
            _spawnPointProviderLandingArea = spawnPointProviderLandingArea;
            _inventoryFactory = inventoryFactory;
            _dropItemMediator = dropItemMediator;
            _deathAreaController = deathAreaController;
            _botsDispersionDataProvider = botsDispersionDataProvider;
            _sharedData = sharedData;
            _unityAPI = unityAPI;
        }

        public IBot CreateLocalBot(EGameMode gameMode)
        {
            var id = GenerateId();
            return CreateBot(id, true, gameMode);
        }

        public IBot CreateRemoteBot(int id, EGameMode gameMode)
        {
            return CreateBot(id, false, gameMode);
        }

        private IBot CreateBot(int id, bool isLocal, EGameMode gameMode)
        {
            // The nickname is computed from the id, so a local bot and its remote copies with the
            // same id show the same name.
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
            // Dispersion is looked up from the games count and stored in the AI model, where it is
            // used for target locking.
            var dispersion = _botsDispersionDataProvider.GetDispersion(gamesCount);
            botData.AiModel.SetLockTargetDispersion(dispersion);

            // Only Deathmatch and Survival have AI branches; both use the same executor type and
            // differ only in the logic class.
            IBotAiLogic botAiLogic = null;
            IBotAiExecutor botAiExecutor = null;
            if (gameMode == EGameMode.Deathmatch)
            {
                botAiLogic = new BotDeathmatchAiLogic(botData, _charactersStorage, _spawnPointProvider, _unityAPI);
                botAiExecutor = new BotAiLogicExecutor(botData);
            }
            else if (gameMode == EGameMode.Survival)
            {
                botAiLogic = new BotSurvivalAiLogic(botData, _charactersStorage, _spawnPointProvider,
                    _spawnPointProviderLandingArea, _dropItemMediator, _unityAPI, _deathAreaController);
                botAiExecutor = new BotAiLogicExecutor(botData);
            }

            _unityEventMediator.Register(botAiLogic);
            _unityEventMediator.Register(botAiExecutor);
            // Both objects are disposed first, logic before executor, and only then unregistered
            // from the mediator.
            botData.OnDispose += () =>
            {
                botAiLogic.Dispose();
                botAiExecutor.Dispose();
                _unityEventMediator.UnRegister(botAiLogic);
                _unityEventMediator.UnRegister(botAiExecutor);
            };
            return botData;
        }

        private int GenerateId()
        {
            while (true)
            {
                // The int overload of Random.Range excludes 9999, giving ids from 1000 to 9998;
                // the loop draws again until GetCharacterById finds no character with that id,
                // which keeps ids inside the range the name and skin formulas are scaled to.
                var id = Random.Range(1000, 9999);
                if (_charactersStorage.GetCharacterById(id) == null) return id;
            }
        }
    }
}
