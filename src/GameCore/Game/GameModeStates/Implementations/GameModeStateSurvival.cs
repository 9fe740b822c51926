/*
 * Sets up a survival game mode. Initialize registers survival services in the Zenject container,
 * binds scene views to the death area, player info and aid kit controllers, and sets the round's
 * mode. When the local player is master, it creates the number of bots given by config. It then
 * initializes the bot survival controller, inventory, landing and results operations, and the
 * player info controller. Landing receives the inventory operations, so inventory must be created
 * first. CustomUpdate ticks four of these subsystems each frame, and Dispose tears down four.
 */
namespace GameCore.Game.GameModeStates.Implementations
{
	using System;
	using UnityEngine;
    using Zenject;
    using MVC;
    using Characters.AidKits.Controllers;
    using Characters.AidKits.Enums;
    using Characters.AidKits.Interfaces;
    using Characters.Bots.Implementations;
    using Characters.Bots.Interfaces;
    using Characters.Player.Interfaces;
    using Characters.Player.PlayerInfo;
    using Characters.Player.PlayerInfo.Enums;
    using Characters.Player.PlayerInfo.Interfaces;
    using DeathArea.Controllers;
    using DeathArea.Enums;
    using DeathArea.Interfaces;
    using Enums;
    using General.ConfigsProvider.Enums;
    using General.ConfigsProvider.Interfaces;
    using General.Interfaces;
    using General.ScreenFade.Interfaces;
    using General.WindowController.Interfaces;
    using General.WindowFSM.Interfaces;
    using Infrastructures.MonoBehaviorStorages;
    using Infrastructures;
    using BattleResults.SurvivalResultsOperations.Implementations;
    using BattleResults.SurvivalResultsOperations.Interfaces;
    using GameRound.Interfaces;
    using Interfaces;
    using Landing.Airplane.Implementations.Factories;
    using Landing.Airplane.Interfaces.Factories;
    using Landing.LandingOperations.Implementations;
    using Landing.LandingOperations.Interfaces;
    using HudController.Interfaces;
    using Inventory.InventoryWindow.InventoryOperations.Implementations;
    using Inventory.InventoryWindow.InventoryOperations.Interfaces;
    using DangerCalculator.Implementations;
    using DangerCalculator.Interfaces;
    using InputController.Controllers;
    using InputController.Enums;
    using InputController.Interfaces;
    using RankCalculator.Implementations;
    using RankCalculator.Interfaces;
    using RewardCalculator.Implementations;
    using RewardCalculator.Interfaces;

    public class GameModeStateSurvival : IGameModeState, IUpdatable
    {
        #region Service properties.

        private readonly DiContainer _container;

        #endregion




        #region Dependencies.

        private IPlayer _localPlayer;
        private IInventoryOperations _inventoryOperations;
        private ILandingOperations _landingOperations;
        private ISurvivalResultsOperations _survivalResultsOperations;
        private IBotSurvivalController _botSurvivalController;
        private IPlayerInfoController _playerInfoController;

        #endregion




        #region Class lifecycle.

        public GameModeStateSurvival(DiContainer container)
        {
            _container = container;
        }

        #endregion




        #region Class methods.

        /// <summary>
        /// Bindings must be registered before the Resolve calls below. Each AsSingle binding yields
        /// one shared instance, so the controllers bound to views are the same ones used later.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;

            _container.Bind<IInputBuilder>().To<GameInputBuilder>().AsSingle();
            _container.Bind<IAirplaneFactory>().To<AirplaneFactory>().AsSingle();
            _container.Bind<IBotSurvivalController>().To<BotSurvivalController>().AsSingle();
            _container.Bind<IRankCalculator>().To<RankCalculatorSurvival>().AsSingle();
            _container.Bind<IRewardCalculator>().To<RewardCalculatorSurvival>().AsSingle();
            _container.Bind<IDangerCalculator>().To<DangerCalculatorSurvival>().AsSingle();
            _container.Bind<IPlayerInfoController>().To<PlayerInfoControllerSurvival>().AsSingle();
            _container.Bind<IAidKitsController>().To<AidKitsController>().AsSingle();
            
            // Gives each freshly bound controller its view from GameMonoBehaviorStorage.
            _container.Resolve<IDeathAreaController>().Bind(_container.Resolve<GameMonoBehaviorStorage>().DeathAreaView);
            _container.Resolve<IPlayerInfoController>().Bind(_container.Resolve<GameMonoBehaviorStorage>().PlayerInfoView);
            _container.Resolve<IAidKitsController>().Bind(_container.Resolve<GameMonoBehaviorStorage>().AidKitsView);

            _container.Resolve<IGameRoundController>().SetGameMode(EGameMode.Survival);

            // Resolved on every client, but only the master uses it to create bots.
            IBotManager botManager = _container.Resolve<IBotManager>();
            if (_localPlayer.NetworkContainer.NetworkPlayerProperties.LocalPlayerIsMaster)
            {
                // Bot count comes from config. A value of zero or less creates no bots.
                int botsCount = _container.Resolve<IConfigsProvider>().GetIntegerValue(EConfigProperty.BotsCountInSurvival);
                for (int i = 0; i < botsCount; i++)
                {
                    botManager.CreateSpawnSurvivalBot();
                }
            }

            _botSurvivalController = _container.Resolve<IBotSurvivalController>();
            // Initialized after any master-side bot creation above.
            _botSurvivalController.Initialization();

            _inventoryOperations = new InventoryOperations(_container);
            _inventoryOperations.Initialize(_localPlayer);

            // Takes the inventory operations created just before, so the order of these two blocks
            // matters.
            _landingOperations = new LandingOperations(_container);
            _landingOperations.Initialize(_localPlayer, _inventoryOperations);

            _survivalResultsOperations = new SurvivalResultsOperations(_container);
            _survivalResultsOperations.Initialize(_localPlayer);

            _playerInfoController = _container.Resolve<IPlayerInfoController>();
            // Initialized last, with the player's model and statistics.
            _playerInfoController.Initialization(localPlayer.Model, localPlayer.StatisticContainer);
        }

        #endregion




        #region Interface implementations.
        #region IUpdatable

        /// <summary>
        /// Ticks inventory, bot survival, landing and player info in that order. Initialize must
        /// have run first, or these fields are null.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _inventoryOperations.CustomUpdate(deltaTime);
            _botSurvivalController.CustomUpdate(deltaTime);
            _landingOperations.CustomUpdate(deltaTime);
            _playerInfoController.CustomUpdate(deltaTime);
        }

        #endregion
        #region IDisposable

        /// <summary>
        /// Disposes the inventory, results and landing operations created in Initialize, plus the
        /// player info controller.
        /// </summary>
        public void Dispose()
        {
            _inventoryOperations.Dispose();
            _survivalResultsOperations.Dispose();
            _landingOperations.Dispose();
            _playerInfoController.Dispose();
        }
        #endregion
        #endregion
    }
}
