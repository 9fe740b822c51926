using Game.Tests.Network;
using GameCore.Shared;
using General.AutoConnector.Controllers;
using Network.PhotonCloud;
using Xunit;

namespace Game.Tests.Core
{
    public class AutoConnectorTests
    {
        private static readonly CloudRegionCode[] Regions =
        {
            CloudRegionCode.asia, CloudRegionCode.ru, CloudRegionCode.eu, CloudRegionCode.us
        };

        private static bool Connect(SharedData sharedData)
        {
            var rig = new PhotonServicesRig();
            // The ping provider is a component added to the connector's GameObject.
            var autoConnector = new AutoConnector(rig.Connector, rig.Connector.gameObject.AddComponent<PhotonPingProvider>(), sharedData);
            var connected = false;

            autoConnector.ConnectToBestServer(Regions, "Hunter42", () => connected = true);
            // The loop runs at most 40 steps, each a 0.1 s connector update and one frame. It
            // stops as soon as the callback has fired.
            for (var i = 0; i < 40 && !connected; i++)
            {
                autoConnector.CustomUpdate(0.1f);
                PhotonServicesRig.Frames(1);
            }

            Assert.Equal("Hunter42", PhotonNetwork.player.NickName);
            Assert.True(rig.Connector.JoinedInLobby);
            return connected;
        }

        [Fact]
        public void PreferredRegionIsKept()
        {
            var sharedData = SharedData.GetDefault();
            sharedData.PreferredRegion = CloudRegionCode.us;

            Assert.True(Connect(sharedData));

            Assert.Equal(CloudRegionCode.us, sharedData.PreferredRegion);
            Assert.Equal(CloudRegionCode.us, PhotonNetwork.networkingPeer.CloudRegion);
        }
    }
}
