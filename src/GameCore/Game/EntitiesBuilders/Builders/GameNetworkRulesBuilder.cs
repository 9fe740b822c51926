/*
 * Sets up the session's network disconnect rules once, from the current ping and config values. If
 * the ping is above the configured limit, the room is marked closed, ping-based disconnect is
 * turned off and the background timeout is raised to float.MaxValue. Otherwise the observer gets
 * the configured background timeout, the ping-disconnect switch and its thresholds. An ad callback
 * then lifts the background timeout while an ad is open and puts it back when the ad closes.
 */
using GameCore.Game.EntitiesBuilders.Interfaces;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using Network.Interfaces;
using PluginWrappers.Advertisings.Interfaces;
using UnityEngine;
namespace GameCore.Game.EntitiesBuilders.Builders
{
    public class GameNetworkRulesBuilder : INetworkDisconnectBuilder
    {
        /// <summary>
        /// Key of the network property that the high-ping branch sets to true.
        /// </summary>
        private const string RoomIsClosedPropertyName = "roomIsClosed";
        private readonly IConfigsProvider _configsProvider;
        private readonly INetworkDiconnectObserver _networkDisconnectObserver;
        private readonly IAds _ads;
        private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;
        private readonly INetworkProperties _networkProperties;
        public GameNetworkRulesBuilder(IConfigsProvider configsProvider, INetworkDiconnectObserver networkDisconnectObserver, IAds ads, INetworkPingProvider<CloudRegionCode> networkPingProvider, INetworkProperties networkProperties)
        {
            _configsProvider = configsProvider;
            _networkDisconnectObserver = networkDisconnectObserver;
            _ads = ads;
            _networkPingProvider = networkPingProvider;
            _networkProperties = networkProperties;
        }
        public void Build()
        {
            var maxPingForOnlinePlay = _configsProvider.GetIntegerValue(EConfigProperty.MaxPingForOnlinePlay);
            var disconnectPauseTimeout = _configsProvider.GetIntegerValue(EConfigProperty.DisconnectApplicationPauseTimeoutGame);
            // Only a ping strictly above the limit takes this branch; with a limit of 200, a ping
            // of 250 closes the room but a ping of exactly 200 does not.
            if (_networkPingProvider.GetPing() > maxPingForOnlinePlay)
            {
                Debug.LogError("High ping! The game is in a closed room. Disable by ping - disabled.");
                _networkDisconnectObserver.SetDisconnectByPingEnable(false);
                // float.MaxValue makes the background timeout unreachable, so pausing the
                // application never triggers a disconnect in this branch.
                _networkDisconnectObserver.SetDisconnectBackgroundTimeout(float.MaxValue);
                _networkProperties.SetProperty(RoomIsClosedPropertyName, true);
                // Returning here leaves the ping thresholds and the ad callback unset for the
                // closed room.
                return;
            }
            _networkDisconnectObserver.SetDisconnectBackgroundTimeout(disconnectPauseTimeout);
            _networkDisconnectObserver.SetDisconnectByPingEnable(_configsProvider.GetBooleanValue(EConfigProperty.DisconnectByPingEnable));
            _networkDisconnectObserver.SetMaxPingForDisconnect(_configsProvider.GetIntegerValue(EConfigProperty.DisconnectMaxPing), _configsProvider.GetFloatValue(EConfigProperty.DisconnectMaxPingTimeOut));
            // The callback reuses the timeout read at the start of Build, so later config changes
            // are not picked up when an ad closes.
            _ads.SetOnShowAd(adIsOpen => _networkDisconnectObserver.SetDisconnectBackgroundTimeout(adIsOpen ? float.MaxValue : disconnectPauseTimeout));
        }
    }
}
