/*
 * Checks that connecting to an unreachable name server calls only the failure callback, after
 * frames let the rig's server answer, and leaves the client disconnected.
 */
using Xunit;

namespace Game.Tests.Network
{
    public class PhotonConnectorTests
    {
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
