/*
 * Sets up the mode selection's start action. On start it picks the scene and round duration for
 * the chosen mode, prepares a network room creator from config and picks a random enabled map. It
 * then creates a new room when the measured ping exceeds the configured maximum, and otherwise
 * joins or creates one through matchmaking. Both paths load the game scene asynchronously on
 * success and show a translated error leading to the login scene on failure. The Polygon mode is
 * shown only in debug builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using General.MessageBox.Interfaces;
using General.SceneNavigation.Interfaces;
using GameCore.Enums;
using GameCore.Game.Enums;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using GameCore.Lobby.SelectMode.Interfaces;
using Network.Interfaces;
using PluginWrappers.Localization.Interfaces;
using Zenject;
using GameCore.Lobby.MapInfoDataProvider.Data;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    internal class SelectModeControllerBuilder : ISelectModeControllerBuilder
    {
        private readonly ISelectModeController _selectModeController;
        private readonly DiContainer _container;
        
        public SelectModeControllerBuilder(ISelectModeController selectModeController, DiContainer container)
        {
            _selectModeController = selectModeController;
            _container = container;
        }

        public void Build()
        {
            // Locals captured and overwritten by each callback call; they hold the last chosen
            // mode and scene.
            EGameMode selectedGameMode = default;
            ESceneType sceneForLoading = default;
            
            Dictionary<EGameMode, EConfigProperty> maxPlayersCountConfigsDictionary = new Dictionary<EGameMode, EConfigProperty>
            {
                {EGameMode.Deathmatch, EConfigProperty.MaxCharactersCountInDeathmatch},
                {EGameMode.Survival, EConfigProperty.MaxCharactersCountInSurvival},
                {EGameMode.Polygon, EConfigProperty.MaxCharactersCountInPolygon}
            };
            
            // These services are resolved once when Build runs; the translator and the
            // INetworkRoomCreator used for Initialize are resolved again on each callback call.
            IConfigsProvider configsProvider = _container.Resolve<IConfigsProvider>();
            ISceneNavigation<ESceneType> sceneNavigation = _container.Resolve<ISceneNavigation<ESceneType>>();
            IMessageBox messageBox = _container.Resolve<IMessageBox>();
            IMapInfoDataProvider mapInfoDataProvider = _container.Resolve<IMapInfoDataProvider>();
            INetworkRoomCreator networkRoomCreator = _container.Resolve<INetworkRoomCreator>();

            _selectModeController.SetOnStartGameCallback(gameMode =>
            {
                selectedGameMode = gameMode;

                if (gameMode == EGameMode.Polygon)
                {
                    sceneForLoading = ESceneType.PolygonGame;
                }
                else
                {
                    sceneForLoading = ESceneType.Game;
                }

                // Same rule as in the room creator builder: Deathmatch and Survival use their
                // config values, any other mode 99999.
                float roomRoundDuration;
                if (selectedGameMode == EGameMode.Deathmatch)
                {
                    roomRoundDuration = configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationDeathmatch);
                }
                else if (selectedGameMode == EGameMode.Survival)
                {
                    roomRoundDuration = configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationSurvival);
                }
                else
                {
                    roomRoundDuration = 99999;
                }

                INetworkRoomCreator roomCreator = _container.Resolve<INetworkRoomCreator>();
                roomCreator.Initialize(roomRoundDuration,
                    configsProvider.GetFloatValue(EConfigProperty.RoomLandingAreaDuration),
                    configsProvider.GetFloatValue(EConfigProperty.RoomTimeToClose));
                
                ITranslator translator = _container.Resolve<ITranslator>();

                int maxPing = configsProvider.GetIntegerValue(EConfigProperty.MaxPingForOnlinePlay);
                // The dictionary lookup throws KeyNotFoundException for a mode outside Deathmatch,
                // Survival and Polygon.
                int maxPlayerCount = configsProvider.GetIntegerValue(maxPlayersCountConfigsDictionary[gameMode]);

                // Ordering by UnityEngine.Random.value shuffles the maps, and the pick is the
                // first enabled one after the shuffle, so any enabled map can be chosen.
                string mapKey = mapInfoDataProvider.GetAllMapsInfo().OrderBy(m => UnityEngine.Random.value).Where(m => m.Enabled).FirstOrDefault().Key; 

                // Above the ping limit, a fresh room is created instead of using matchmaking.
                if (_container.Resolve<INetworkPingProvider<CloudRegionCode>>().GetPing() > maxPing)
                {
                    // Random.Range with ints excludes its upper bound, so names run from Room1000
                    // to Room9998.
                    networkRoomCreator.CreateJoinRoom($"Room{UnityEngine.Random.Range(1000, 9999)}", mapKey, maxPlayerCount, gameMode,
                        roomCreated =>
                        {
                            if (roomCreated)
                            {
                                sceneNavigation.LoadSceneAsync(sceneForLoading);
                            }
                            else
                            {
                                messageBox.ShowMessage(translator.Get("ERROR"), translator.Get("CONNECTION_FAILED"), () => 
                                {
                                    sceneNavigation.LoadScene(ESceneType.Login);
                                }, translator.Get("OK"));
                            }
                        });
                }
                else
                {
                    // Matchmaking takes the map key, player limit and mode in that order, as in
                    // the login scene's rejoin.
                    _container.Resolve<INetworkMatchmaking>().JoinOrCreateRoom(mapKey, maxPlayerCount, gameMode, result =>
                    {
                        if (result)
                        {
                            sceneNavigation.LoadSceneAsync(sceneForLoading);
                        }
                        else
                        {
                            messageBox.ShowMessage(translator.Get("ERROR"), translator.Get("CONNECTION_FAILED"), () => 
                            {
                                sceneNavigation.LoadScene(ESceneType.Login);
                            }, translator.Get("OK"));
                        }
                    });
                }
            });
            
            // Polygon is offered in the mode selection only when the IsDebugBuild config flag is
            // true.
            _selectModeController.SetGameModeVisible(EGameMode.Polygon, configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));
        }
    }
}
