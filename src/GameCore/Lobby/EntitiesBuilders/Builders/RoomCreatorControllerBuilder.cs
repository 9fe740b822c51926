/*
 * Connects the room creator UI to room creation. The installed callback chooses the scene for the
 * game mode, blocks the lobby, prepares the network room creator with round timings from config
 * and creates a room with the selected map and the mode's player limit. A created room loads the
 * game scene asynchronously; a failure shows a translated error whose OK button loads the login
 * scene.
 */
using System.Collections.Generic;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using General.MessageBox.Interfaces;
using General.SceneNavigation.Interfaces;
using General.StateController.Interfaces;
using GameCore.Enums;
using GameCore.Game.Enums;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.MapSelector.Interfaces;
using GameCore.Lobby.RoomCreator.Interfaces;
using Network.Interfaces;
using PluginWrappers.Localization.Interfaces;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    internal class RoomCreatorControllerBuilder : IRoomCreatorControllerBuilder
    {
        private readonly IRoomCreatorController _roomCreatorController;
        private readonly ITranslator _translator;
        private readonly IConfigsProvider _configsProvider;
        private readonly INetworkRoomCreator _networkRoomCreator;
        private readonly IStateController<ELobbyState> _stateController;
        private readonly IMapSelector _mapSelector;
        private readonly IMessageBox _messageBox;
        private readonly ISceneNavigation<ESceneType> _sceneNavigation;

        public RoomCreatorControllerBuilder(
            IRoomCreatorController roomCreatorController, 
            ITranslator translator, 
            IConfigsProvider configsProvider,
            INetworkRoomCreator networkRoomCreator, 
            IStateController<ELobbyState> stateController, 
            IMapSelector mapSelector,
            IMessageBox messageBox, 
            ISceneNavigation<ESceneType> sceneNavigation)
        {
            _roomCreatorController = roomCreatorController;
            _translator = translator;
            _configsProvider = configsProvider;
            _networkRoomCreator = networkRoomCreator;
            _stateController = stateController;
            _mapSelector = mapSelector;
            _messageBox = messageBox;
            _sceneNavigation = sceneNavigation;
        }

        public void Build()
        {
            // Maps each game mode to its max player config key; a mode missing from this table
            // makes the lookup in the callback throw KeyNotFoundException.
            var maxPlayersCountConfigsDictionary = new Dictionary<EGameMode, EConfigProperty>
            {
                {EGameMode.Deathmatch, EConfigProperty.MaxCharactersCountInDeathmatch},
                {EGameMode.Survival, EConfigProperty.MaxCharactersCountInSurvival},
                {EGameMode.Polygon, EConfigProperty.MaxCharactersCountInPolygon}
            };
            
            _roomCreatorController.SetOnCreateRoom((roomName, gameMode) =>
            {
                ESceneType sceneForLoading;
                
                // Polygon has its own scene; every other mode uses the regular game scene.
                if (gameMode == EGameMode.Polygon)
                {
                    sceneForLoading = ESceneType.PolygonGame;
                }
                else
                {
                    sceneForLoading = ESceneType.Game;
                }
                
                // The lobby is put in the Blocked state before any network call.
                _stateController.Advance(ELobbyState.Blocked);
                EMapType mapKey = _mapSelector.GetCurrentMapKey();

                // Deathmatch and Survival read their own config durations and any other mode gets
                // 99999. For example, Polygon yields 99999 while the landing and close times are
                // still read from config.
                float roomRoundDuration = gameMode == EGameMode.Deathmatch ? _configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationDeathmatch)
                    : gameMode == EGameMode.Survival ? _configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationSurvival) : 99999;
                _networkRoomCreator.Initialize(roomRoundDuration,
                    _configsProvider.GetFloatValue(EConfigProperty.RoomLandingAreaDuration),
                    _configsProvider.GetFloatValue(EConfigProperty.RoomTimeToClose));
                // The map key is sent as the enum member's name via ToString.
                _networkRoomCreator.CreateJoinRoom(roomName, mapKey.ToString(), 
                    _configsProvider.GetIntegerValue(maxPlayersCountConfigsDictionary[gameMode]),
                    gameMode,
                    result =>
                    {
                        if (result)
                        {
                            // sceneForLoading was set earlier in this same callback call, so it
                            // matches the mode the room was created for.
                            _sceneNavigation.LoadSceneAsync(sceneForLoading);
                        }
                        else
                        {
                            _messageBox.ShowMessage(_translator.Get("ERROR"), _translator.Get("CONNECTION_FAILED"), 
                                () =>
                                {
                                    // The login scene loads only after the player confirms the
                                    // message.
                                    _sceneNavigation.LoadScene(ESceneType.Login);
                                }, _translator.Get("OK"));
                        }
                    });
            });
        }
    }
}
