/*
 * Runs a self-retrying connection sequence from the frame loop. ConnectToBestServer stores the
 * request and raises a flag, and the next CustomUpdate clears the flag and calls TryConnect.
 * TryConnect connects to the name server. It then goes to the saved preferred region, or measures
 * pings, picks the lowest and saves it. After that it connects to that game server, sets the
 * nickname, joins "lobby" and finally invokes onComplete. Every failure callback raises the flag
 * again, so the whole attempt restarts from the name server on a later update as long as
 * CustomUpdate keeps being called.
 */
using System.Linq;
using General.AutoConnector.Interfaces;
using General.Interfaces;
using GameCore.Shared;
using Network.Interfaces;

namespace General.AutoConnector.Controllers
{
    public class AutoConnector : IAutoConnector, IUpdatable
    {
        private readonly INetworkConnector _networkConnector;
        private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;
        private readonly SharedData _sharedData;

        private bool _tryConnect;
        private string _nickname;
        private System.Action _onComplete;
        private CloudRegionCode[] _regions;
        private CloudRegionCode _bestPingRegion;

        public AutoConnector(
            INetworkConnector networkConnector,
            INetworkPingProvider<CloudRegionCode> networkPingProvider,
            SharedData sharedData)
        {
            _networkConnector = networkConnector;
            _networkPingProvider = networkPingProvider;
            _sharedData = sharedData;
        }

        public void ConnectToBestServer(CloudRegionCode[] regions, string nickname, System.Action onComplete)
        {
            _networkConnector.Configure();
            _regions = regions;
            _nickname = nickname;
            _onComplete = onComplete;
            // No connection starts here; the first attempt runs on the next CustomUpdate.
            _tryConnect = true;
        }

        private void TryConnect()
        {
            _networkConnector.ConnectToNameServer(() =>
            {
                // none means no region is saved yet; once one is saved, later attempts skip ping
                // measurement entirely.
                if (_sharedData.PreferredRegion == CloudRegionCode.none)
                {
                    _networkPingProvider.GetPings(_regions, (regionPings) =>
                    {
                        if (regionPings != null)
                        {
                            // Ascending by ping, so pings of 40 and 120 pick the region with 40.
                            var sortedRegions = regionPings.OrderBy(k => k.Value);
                            _bestPingRegion = sortedRegions.FirstOrDefault().Key;
                            _sharedData.PreferredRegion = _bestPingRegion;
                            _sharedData.Save();

                            _networkConnector.ConnectToGameServer(_bestPingRegion, () =>
                            {
                                _networkConnector.SetNickname(_nickname);
                                _networkConnector.ConnectAndJoinLobby("lobby", _onComplete, SetTryConnect);
                            }, SetTryConnect);
                        }
                        else
                        {
                            // A null ping result counts as a failure and schedules a retry.
                            SetTryConnect();
                        }
                    }, 3f);
                }
                else
                {
                    _networkConnector.ConnectToGameServer(_sharedData.PreferredRegion, () =>
                    {
                        _networkConnector.SetNickname(_nickname);
                        _networkConnector.ConnectAndJoinLobby("lobby", _onComplete, SetTryConnect);
                    }, SetTryConnect);
                }
            }, SetTryConnect);
        }

        private void SetTryConnect()
        {
            _tryConnect = true;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_tryConnect)
            {
                // The flag is cleared before TryConnect, so a failure callback that fires during
                // the call raises it again rather than being overwritten; at most one attempt
                // starts per update.
                _tryConnect = false;
                TryConnect();
            }
        }
    }
}
