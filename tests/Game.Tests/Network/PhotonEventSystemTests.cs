/*
 * Checks that the event system reports what others do in a joined remote room: an event raised by
 * another player arrives with its code, content and that player's id, and a player joining and
 * leaving is reported once each by id.
 */
using System.Collections.Generic;
using GameCore.Game.Enums;
using Xunit;

namespace Game.Tests.Network
{
    public class PhotonEventSystemTests
    {
        [Fact]
        public void EventsOfOtherPlayersArrive()
        {
            var rig = new PhotonServicesRig();
            var room = rig.JoinRemoteRoom(EGameMode.Deathmatch);
            var received = new List<(byte id, IDictionary<byte, object> content, int sender)>();
            rig.EventSystem.OnReciveEvent += (id, content, sender) => received.Add((id, content, sender));
            var remote = room.Players[0];

            // Event code 9 with content key 0; Frames delivers it before the checks.
            PhotonServicesRig.Server.RaiseEventFrom(room, remote, 9, new Dictionary<byte, object> { { 0, "theirs" } });
            PhotonServicesRig.Frames();

            var (id, content, sender) = Assert.Single(received);
            Assert.Equal(9, id);
            Assert.Equal("theirs", content[0]);
            Assert.Equal(remote.ID, sender);
        }

        [Fact]
        public void PlayerArrivalAndDepartureAreReported()
        {
            var rig = new PhotonServicesRig();
            var room = rig.JoinRemoteRoom(EGameMode.Deathmatch);
            var connected = new List<int>();
            var disconnected = new List<int>();
            rig.EventSystem.OnPlayerConnected += connected.Add;
            rig.EventSystem.OnPlayerDisconnected += disconnected.Add;

            var newcomer = PhotonServicesRig.Server.AddRemotePlayer(room, "Newcomer");
            // Each server change is followed by frames so its report arrives before the next step.
            PhotonServicesRig.Frames();
            PhotonServicesRig.Server.RemoveRemotePlayer(room, newcomer);
            PhotonServicesRig.Frames();

            Assert.Equal(new[] { newcomer.ID }, connected);
            Assert.Equal(new[] { newcomer.ID }, disconnected);
        }
    }
}
