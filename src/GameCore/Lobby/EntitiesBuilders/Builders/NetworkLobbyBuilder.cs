/*
 * Wires the lobby's network behaviour. If the client is not yet in the lobby, it shows the main
 * menu, disables the battle button and connects to the best of six regions, enabling the button
 * when the connector calls back. It also sets the background disconnect timeout from config and
 * installs a disconnect callback that runs the same reconnect sequence. It swaps the timeout while
 * an ad is open and gives the region list to the server settings controller.
 */
using General.AutoConnector.Interfaces;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.MainMenu.Interfaces;
using GameCore.Shared;
using Network.Interfaces;
using PluginWrappers.Advertisings.Interfaces;
using General.SettingsWindow.Interfaces;
using General.WindowFSM.Interfaces;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    public class NetworkLobbyBuilder : INetworkLobbyBuilder
    {
        private readonly IConfigsProvider _configsProvider;
        private readonly INetworkDiconnectObserver _networkDiconnectObserver;
        private readonly INetworkConnector _networkConnector;
        private readonly IAds _ads;
        private readonly ISettingsServerController _settingsServerController;
        private readonly IAutoConnector _autoConnector;
        private readonly IMainMenu _menuController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFSM;
        private readonly SharedData _sharedData;

        public NetworkLobbyBuilder(IConfigsProvider configsProvider, INetworkDiconnectObserver networkDiconnectObserver,
            INetworkConnector networkConnector, IAds ads, ISettingsServerController settingsServerController,
            IAutoConnector autoConnector, IMainMenu menuController, IWindowFSM<ELobbyWindowType> windowFSM, SharedData sharedData)
        {
            _configsProvider = configsProvider;
            _networkDiconnectObserver = networkDiconnectObserver;
            _networkConnector = networkConnector;
            _ads = ads;
            _settingsServerController = settingsServerController;
            _autoConnector = autoConnector;
            _menuController = menuController;
            _windowFSM = windowFSM;
            _sharedData = sharedData;
        }

        public void Build()
        {
            // One array serves the first connect, every reconnect and the server settings, so all
            // three see the same regions in the same order.
            CloudRegionCode[] regions = new[]
            {
                CloudRegionCode.asia, CloudRegionCode.ru, CloudRegionCode.eu, CloudRegionCode.us,
                CloudRegionCode.jp, CloudRegionCode.cae
            };
            
            // When the client is already in the lobby, the initial connect is skipped and only the
            // observers below are set up.
            if (!_networkConnector.JoinedInLobby)
            {
                _windowFSM.Advance(ELobbyWindowType.MainMenu);
                _menuController.SetBattleButtonInteractable(false);
                _autoConnector.ConnectToBestServer(regions, _sharedData.PlayerNickname, 
                    () =>
                    {
                        _menuController.SetBattleButtonInteractable(true);
                    });
            }
            
            float disconnectPauseTimeout = _configsProvider.GetFloatValue(EConfigProperty.DisconnectApplicationPauseTimeoutLobby);

            _networkDiconnectObserver.SetDisconnectBackgroundTimeout(disconnectPauseTimeout);
           
            // Captured by the disconnect callback. It stays true from the start of a reconnect
            // until the connector calls back, so repeated disconnect notifications in between
            // start no second connection.
            bool disconnected = false;
            
            _networkDiconnectObserver.SetDisconnectCallback(() =>
            {
                if (!disconnected)
                {
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    _menuController.SetBattleButtonInteractable(false);
                    _autoConnector.ConnectToBestServer(regions, _sharedData.PlayerNickname, 
                        () =>
                        {
                            _menuController.SetBattleButtonInteractable(true); 
                            disconnected = false;
                        });
                    disconnected = true;
                }
            });
           
            _ads.SetOnShowAd(adIsOpen =>
            {
                if (adIsOpen)
                {
                    // While an ad is open, the fixed 999 timeout replaces the configured one;
                    // closing the ad restores the configured value read above.
                    _networkDiconnectObserver.SetDisconnectBackgroundTimeout(999);
                }
                else
                {
                    _networkDiconnectObserver.SetDisconnectBackgroundTimeout(disconnectPauseTimeout);
                }
            });

            _settingsServerController.InitializeRegions(regions);
        }
    }
}
