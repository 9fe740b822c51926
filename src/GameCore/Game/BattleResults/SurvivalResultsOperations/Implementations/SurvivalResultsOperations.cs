/*
 * Ends a survival match and runs the results flow, closing the match when the local player dies,
 * only one character is left alive, or the round completes. Initialize resolves every collaborator
 * from the DI container and subscribes to deaths, disconnects and round completion. The non-local
 * endings go through ShowResultsTableWithFade, which a shared _gameIsOver flag limits to one run,
 * then fades into ShowResultsTable. A local death goes through the kill camera instead.
 * ShowResultsTable opens the results window, shows danger stats, disconnects and shows the posed
 * avatar. Closing the results counts the game, saves shared data and exits the game scene.
 */
using System;
using System.Linq;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using General.MessageBox.Interfaces;
using General.ScreenFade.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Game.AliveCounterBehavior.Interfaces;
using GameCore.Game.BattleResults.Interfaces;
using GameCore.Game.BattleResults.SurvivalResultsOperations.Interfaces;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.DangerCalculator.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.GameSceneLogic.Interfaces;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.KillCamera.Interface;
using GameCore.Game.RankCalculator.Interfaces;
using GameCore.Game.RewardCalculator.Interfaces;
using GameCore.Game.HudController.Interfaces;
using Network.Interfaces;
using Zenject;

namespace GameCore.Game.BattleResults.SurvivalResultsOperations.Implementations
{
    public class SurvivalResultsOperations : ISurvivalResultsOperations
    {
        /// <summary>
        /// Room property that the master sets when a disconnect leaves a single survivor.
        /// </summary>
        private const string RoomIsClosedPropertyName = "roomIsClosed";
        private const string RpcOnPlayerDieName = "OnPlayerDie";
        
        /// <summary>
        /// Collaborators are resolved from this container in Initialize rather than injected, and
        /// IBattleResultsPerson is resolved again when results are shown and closed.
        /// </summary>
        private readonly DiContainer _container;

        private IPlayer _localPlayer;
        private IHudController _hudController;
        private INetworkDiconnectObserver _networkDiconnectObserver;
        private IBattleResultsController _battleResults;
        private IBattleResultsPerson _battleResultsPerson;
        private IGameSceneLogic _gameSceneLogic;
        private ICharactersStorage _charactersStorage;
        private INetworkProperties _networkProperties;
        private IGameRoundController _gameRoundController;
        private INetworkEventSystem _networkEventSystem;
        private IDangerCalculator _dangerCalculator;
        private IAliveCounterBehavior _aliveCounterBehavior;
        private IScreenFadeController _screenFadeController;
        private INetworkConnector _networkConnector;
        private Shared.SharedData _sharedData;
        private IKillCameraController _killCamera;
        private IMessageBox _messageBox;
        private IInputController _inputController;
        private IWindowFSM<EGameWindowType> _windowFsm;
        private IConfigsProvider _configsProvider;
        
        /// <summary>
        /// Set by the local death path and by ShowResultsTableWithFade, and checked only by the
        /// latter, so the faded path runs at most once and never after a local death.
        /// </summary>
        private bool _gameIsOver;

        public SurvivalResultsOperations(DiContainer container)
        {
            _container = container;
        }

        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;

            _hudController = _container.Resolve<IHudController>();
            _networkDiconnectObserver = _container.Resolve<INetworkDiconnectObserver>();
            _battleResults = _container.Resolve<IBattleResultsController>();
            _battleResultsPerson = _container.Resolve<IBattleResultsPerson>();
            _gameSceneLogic = _container.Resolve<IGameSceneLogic>();
            _charactersStorage = _container.Resolve<ICharactersStorage>();
            _networkProperties = _container.Resolve<INetworkProperties>();
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _networkEventSystem = _container.Resolve<INetworkEventSystem>();
            _dangerCalculator = _container.Resolve<IDangerCalculator>();
            _aliveCounterBehavior = _container.Resolve<IAliveCounterBehavior>();
            _screenFadeController = _container.Resolve<IScreenFadeController>();
            _networkConnector = _container.Resolve<INetworkConnector>();
            _sharedData = _container.Resolve<Shared.SharedData>();
            _killCamera = _container.Resolve<IKillCameraController>();
            _messageBox = _container.Resolve<IMessageBox>();
            _inputController = _container.Resolve<IInputController>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
            _configsProvider = _container.Resolve<IConfigsProvider>();
            
            IGameRoundLandingAreaController landingAreaController = _container.Resolve<IGameRoundLandingAreaController>();
            IRankCalculator rankCalculator = _container.Resolve<IRankCalculator>();
            IRewardCalculator rewardCalculator = _container.Resolve<IRewardCalculator>();

            
            // The disconnect handler is attached only once landing completes, so disconnects
            // before then never end the match here.
            landingAreaController.AddOnComplete(() =>
            {
                _networkEventSystem.OnPlayerDisconnected += OnPlayerDisconnected;
            });

            rewardCalculator.Initialize(_localPlayer);
            _battleResults.Initialize(_localPlayer, rankCalculator, rewardCalculator);
            _battleResultsPerson.Initialize(_localPlayer);

            // Existing characters are hooked here and later ones through OnAddCharacter, so each
            // stored character's death reaches OtherPlayerDie.
            foreach (var character in _charactersStorage.GetCharacters())
            {
                character.OnDie += OtherPlayerDie;
            }

            _charactersStorage.OnAddCharacter += OnAddCharacterToCharactersStorage;
            _localPlayer.Model.OnDie += LocalPlayerOnOnDie;

            // On round completion the faded results open, unless the game has already ended.
            _gameRoundController.AddOnComplete(ShowResultsTableWithFade);
        }


        private void OnAddCharacterToCharactersStorage(ICharacter character)
        {
            character.OnDie += OtherPlayerDie;
        }

        private void OtherPlayerDie()
        {
            // Example: with four players, after the third death CurrentAlive is 1 and results
            // open; the _gameIsOver check keeps any later call from repeating them.
            if (_aliveCounterBehavior.CurrentAlive == 1)
            {
                ShowResultsTableWithFade();
            }
            
        }

        private void LocalPlayerOnOnDie(EHitType hitType, EWeaponType weaponType, int damageOwnerId,string weaponName,int[] assists)
        {
            // Marks the local player dead before broadcasting, so the local state is updated ahead
            // of the RPC.
            _localPlayer.Die();

            INetworkRPCController rpcController = _localPlayer.NetworkContainer.NetworkRpcController;
            // Without an RPC controller the death is handled locally and not sent to other
            // clients.
            rpcController?.RPC(RpcOnPlayerDieName, ERPCTargets.All, (int)weaponType, (int)hitType, damageOwnerId,weaponName ,assists);

            // Set before the kill camera plays so that round completion or other deaths meanwhile
            // cannot also start the faded results.
            _gameIsOver = true;

            _hudController.DeactivateHudRoot();
            _inputController.SetInputLockState(true);
            _localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
            _localPlayer.AvatarsContainer.AvatarController.SetCollisionState(false);
            _localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);
            
            // ShowResultsTable is passed directly as the kill camera's completion callback,
            // skipping the fade and the _gameIsOver check used for the other endings.
            _killCamera.OnDie(damageOwnerId, weaponName, false, ShowResultsTable);
        }

        private void OnPlayerDisconnected(int disconnectedPlayerId)
        {
            if (disconnectedPlayerId == _localPlayer.Id)
            {
                return;
            }

            // Counts living characters other than the leaver. Example: local alive, leaver alive,
            // a third character dead gives 1, so the match ends for the local player.
            int amountAlive = _charactersStorage.GetCharacters().Count(c => c.Id != disconnectedPlayerId && c.Model.IsLive);

            if (amountAlive != 1)
            {
                return;
            }

            // Only the master writes the room property; every client still marks the leaver dead
            // and opens results.
            if (_networkProperties.LocalPlayerIsMaster)
            {
                _networkProperties.SetProperty(RoomIsClosedPropertyName, true);
            }

            // If a death handler starts the results during this call, the next line returns at the
            // _gameIsOver check.
            _charactersStorage.GetCharacterById(disconnectedPlayerId).Die();

            ShowResultsTableWithFade();
        }

        private void ShowResultsTableWithFade()
        {
            if (_gameIsOver)
            {
                return;
            }
            
             _gameIsOver = true;
            // Switches to the empty window, closes any message box and hides the HUD before
            // fading; ShowResultsTable runs when the fade finishes.
            _windowFsm.Advance(EGameWindowType.NothingWindow);
            _messageBox.Close();
            _hudController.DeactivateHudRoot();
            _screenFadeController.BeginFastFade(ShowResultsTable, false);
        }

        private void ShowResultsTable()
        {
            // Ping-based disconnect detection is turned off before the connector disconnects a few
            // steps later.
            _networkDiconnectObserver.SetDisconnectByPingEnable(false);
            // The callback is registered before the window opens, so closing the results always
            // reaches BattleResultsControllerOnClose.
            _battleResults.SetOnCloseCallback(BattleResultsControllerOnClose);
            _windowFsm.Advance(EGameWindowType.BattleResultsWindow);

            // The configured survival player cap is passed with the danger calculator for the
            // danger section.
            int maxCharactersCount = _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival);

            _battleResults.ShowDanger(_dangerCalculator, maxCharactersCount);
            _networkConnector.Disconnect();

            // Shows the posed avatar after the network connector has disconnected.
            _container.Resolve<IBattleResultsPerson>().Show();
        }

        private void BattleResultsControllerOnClose()
        {
            _container.Resolve<IBattleResultsPerson>().Close();

            // The game count is increased and saved before leaving, so it is kept when the scene
            // exits.
            _sharedData.GamesCount++;
            _sharedData.Save();
            
            _gameSceneLogic.ExitGame();
        }

        /// <summary>
        /// Unsubscribing the disconnect handler does no harm if landing never completed, because
        /// removing a delegate that was never added has no effect.
        /// </summary>
        public void Dispose()
        {
            _charactersStorage.OnAddCharacter -= OnAddCharacterToCharactersStorage;
            _networkEventSystem.OnPlayerDisconnected -= OnPlayerDisconnected;
            _localPlayer.Model.OnDie -= LocalPlayerOnOnDie;
        }
    }
}
