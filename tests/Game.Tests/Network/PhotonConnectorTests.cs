using Xunit;

namespace Game.Tests.Network
{
    public class PhotonConnectorTests
    {
        [Fact]
        public void ConnectsThroughNameServerToRegionAndLobbyWithNickname()
        {
            var rig = new PhotonServicesRig();
            var joined = false;

            rig.Connector.ConnectToNameServer(() =>
                rig.Connector.ConnectToGameServer(CloudRegionCode.ru, () =>
                {
                    rig.Connector.SetNickname("Hunter");
                    rig.Connector.ConnectAndJoinLobby("lobby", () => joined = true, null);
                }, null), null);
            Assert.False(rig.Connector.JoinedInLobby);
            PhotonServicesRig.Frames(8);

            Assert.True(joined);
            Assert.True(rig.Connector.JoinedInLobby);
            Assert.Equal("Hunter", PhotonNetwork.player.NickName);
            Assert.Equal(PhotonServicesRig.Server.RegionPings[CloudRegionCode.ru], PhotonNetwork.GetPing());
        }

        [Fact]
        public void UnreachableServerReportsFailure()
        {
            var rig = new PhotonServicesRig();
            PhotonServicesRig.Server.Reachable = false;
            var failed = false;

            rig.Connector.ConnectToNameServer(() => Assert.Fail("connected"), () => failed = true);
            PhotonServicesRig.Frames();

            Assert.True(failed);
            Assert.False(PhotonNetwork.connected);
        }
    }
}
