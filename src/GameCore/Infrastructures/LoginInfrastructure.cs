/*
 * Sets up the login scene. It builds a DI container fed from the shared container, starts the
 * login audio, shows the FPS display only in debug builds and connects to the best of six regions
 * under the player's nickname. Once connected, control goes to the lobby scene. When restart data
 * is stored, it goes instead straight back into a room of the stored map and game mode, loading
 * the game scene on success and the lobby on failure. The auto connector is registered with
 * UnityEventMediator after the connection is started.
 */
using General.AudioController.Controllers;
using General.AudioController.Interfaces;
using General.AutoConnector.Controllers;
using General.AutoConnector.Interfaces;
using GameCore.Enums;
using GameCore.Game.Enums;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Shared;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using General.SceneNavigation.Interfaces;
using Network.Interfaces;
using System;
using Unity.API.Interfaces;
using Zenject;
using Shared.Interfaces;

namespace GameCore.Infrastructures
{
    public class LoginInfrastructure : BaseInfrastructure
    {
        /// <summary>
        /// Only IAutoConnector and IAudioController are bound here. Every other service resolved in
        /// Initialization has to reach this container through sharedContainer.Inject.
        /// </summary>
        private readonly DiContainer _container;

        /// <summary>
        /// IUnityAPI comes from the shared container because the base constructor runs before
        /// _container exists.
        /// </summary>
        public LoginInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
        {
            _container = new DiContainer();
            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
            // The scene must contain a LoginMonoBehaviorStorage; if none is found this is null and
            // reading FpsDisplay below throws.
            LoginMonoBehaviorStorage mbStorage = UnityEngine.Object.FindObjectOfType<LoginMonoBehaviorStorage>();

            // AsSingle makes every resolve of the connector return one instance, so the connector
            // registered at the end is the one that was told to connect.
            _container.Bind<IAutoConnector>().To<AutoConnector>().AsSingle();
            _container.Bind<IAudioController>().To<AudioController>().AsSingle();

            IAutoConnector autoConnector = _container.Resolve<IAutoConnector>();
            ISceneNavigation<ESceneType> sceneNavigation = _container.Resolve<ISceneNavigation<ESceneType>>();
            SharedData sharedData = _container.Resolve<SharedData>();
            IConfigsProvider configsProvider = _container.Resolve<IConfigsProvider>();
            IAudioController audioController = _container.Resolve<IAudioController>();
            ISharedRestartGameDataController restartGameDataController = _container.Resolve<ISharedRestartGameDataController>();

            audioController.Initialize("Sounds/Login", 5, "Sounds/Common");
            audioController.SetMusicVolume(sharedData.MusicVolume);
            audioController.SetSoundsVolume(sharedData.SoundVolume);
            audioController.PlayMusic("Music", 0.5f, true);

            // The FPS display follows the IsDebugBuild config flag.
            mbStorage.FpsDisplay.SetState(configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));

            // With restart data present, the room creator is prepared before connecting. It uses
            // the Deathmatch round duration for Deathmatch and the Survival one for any other
            // stored mode.
            if (restartGameDataController.HasData)
            {
                INetworkRoomCreator networkRoomCreator = _container.Resolve<INetworkRoomCreator>();
                networkRoomCreator.Initialize(restartGameDataController.GetData().GameMode == EGameMode.Deathmatch ?
                        configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationDeathmatch) :
                        configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationSurvival),
                    configsProvider.GetFloatValue(EConfigProperty.RoomLandingAreaDuration),
                    configsProvider.GetFloatValue(EConfigProperty.RoomTimeToClose));
            }

            // The lobby builder uses the same six-region list; the completion callback decides
            // which scene comes next.
            autoConnector.ConnectToBestServer(
                new[]
                {
                    CloudRegionCode.asia, CloudRegionCode.ru, CloudRegionCode.eu, CloudRegionCode.us,
                    CloudRegionCode.jp, CloudRegionCode.cae
                },
                sharedData.PlayerNickname,
                () =>
                {
                    // Max players follow the same split as the round duration: Deathmatch uses its
                    // own config value, every other mode the Survival one.
                    if (restartGameDataController.HasData)
                    {
                        _container.Resolve<INetworkMatchmaking>().JoinOrCreateRoom(
                            restartGameDataController.GetData().MapKey,
                            restartGameDataController.GetData().GameMode == EGameMode.Deathmatch ?
                                configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch) :
                                configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival),
                            restartGameDataController.GetData().GameMode,
                            result =>
                            {
                                // The restart data is removed before any scene change, on success
                                // and failure alike, so a later pass through this scene does not
                                // rejoin the same room.
                                restartGameDataController.RemoveData();

                                if (result)
                                {
                                    sceneNavigation.LoadSceneAsync(ESceneType.Game);
                                }
                                else
                                {
                                    sceneNavigation.LoadScene(ESceneType.Lobby);
                                }
                            });
                    }
                    else
                    {
                        sceneNavigation.LoadScene(ESceneType.Lobby);
                    }
                });

            UnityEventMediator.Register(autoConnector);
        }
    }
}
