/*
 * Tests the disconnect observer against the rig's server once the client is in a lobby. With the
 * ping rule off, twenty frames keep the lobby joined. A background pause past the timeout
 * disconnects once, a shorter pause not, and a dropped connection is reported and leaves the
 * lobby.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    public class PhotonDisconnectObserverTests
    {
        [Fact]
        public void PingRuleOffKeepsConnection()
        {
            var rig = new PhotonServicesRig();
            rig.ConnectToLobby(CloudRegionCode.asia);
            // A limit of 150 with 1 s is set but then disabled, so it must not end the connection.
            rig.DisconnectObserver.SetMaxPingForDisconnect(150, 1f);
            rig.DisconnectObserver.SetDisconnectByPingEnable(false);

            PhotonServicesRig.Frames(20);

            Assert.True(rig.Connector.JoinedInLobby);
        }

        [Fact]
        public void LongPauseDisconnectsShortPauseDoesNot()
        {
            var rig = new PhotonServicesRig();
            rig.ConnectToLobby(CloudRegionCode.eu);
            var disconnects = 0;
            rig.DisconnectObserver.SetDisconnectCallback(() => disconnects++);
            // With a 1 s timeout, the five-frame pause stays short enough to keep the connection
            // while the fifteen-frame pause passes it, as the counts show.
            rig.DisconnectObserver.SetDisconnectBackgroundTimeout(1f);

            Engine.Pause(true);
            PhotonServicesRig.Frames(5);
            Engine.Pause(false);
            Assert.Equal(0, disconnects);

            Engine.Pause(true);
            PhotonServicesRig.Frames(15);
            Engine.Pause(false);
            Assert.Equal(1, disconnects);
        }

        [Fact]
        public void LostConnectionIsReported()
        {
            var rig = new PhotonServicesRig();
            rig.ConnectToLobby(CloudRegionCode.eu);
            var disconnects = 0;
            rig.DisconnectObserver.SetDisconnectCallback(() => disconnects++);

            PhotonServicesRig.Server.DropConnection();
            PhotonServicesRig.Frames();

            Assert.Equal(1, disconnects);
            Assert.False(rig.Connector.JoinedInLobby);
        }
    }
}
