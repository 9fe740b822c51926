using System.Collections.Generic;
using GameCore.Game.Enums;
using Network.Interfaces;
using Xunit;

namespace Game.Tests.Network
{
    public class PhotonEventSystemTests
    {
        private static (PhotonServicesRig rig, PhotonStandInServer.ServerRoom room) JoinedRoom()
        {
            var rig = new PhotonServicesRig();
            var room = PhotonServicesRig.RemoteRoom(CloudRegionCode.eu, "Room", EGameMode.Deathmatch, false);
            rig.ConnectToLobby(CloudRegionCode.eu);
            rig.Joiner.JoinToRoom("Room", _ => PhotonNetwork.isMessageQueueRunning = true);
            PhotonServicesRig.Frames();
            return (rig, room);
        }

        [Fact]
        public void EventsOfOtherPlayersArriveAndOwnEventsForOthersDoNotComeBack()
        {
            var (rig, room) = JoinedRoom();
            var received = new List<(byte id, IDictionary<byte, object> content, int sender)>();
            rig.EventSystem.OnReciveEvent += (id, content, sender) => received.Add((id, content, sender));
            var remote = room.Players[0];

            rig.EventSystem.RaiseEvent(7, new Dictionary<byte, object> { { 0, "mine" } }, ETargetGroup.Others);
            PhotonServicesRig.Server.RaiseEventFrom(room, remote, 9, new Dictionary<byte, object> { { 0, "theirs" } });
            PhotonServicesRig.Frames();

            var (id, content, sender) = Assert.Single(received);
            Assert.Equal(9, id);
            Assert.Equal("theirs", content[0]);
            Assert.Equal(remote.ID, sender);
        }

        [Fact]
        public void MasterLeavingMakesLocalPlayerMaster()
        {
            var (rig, room) = JoinedRoom();
            var changedMaster = -1;
            rig.EventSystem.OnChangeMaster += id => changedMaster = id;

            Assert.False(rig.EventSystem.LocalPlayerIsMaster);
            PhotonServicesRig.Server.RemoveRemotePlayer(room, room.Players[0]);
            PhotonServicesRig.Frames();

            Assert.Equal(PhotonNetwork.player.ID, changedMaster);
            Assert.True(rig.EventSystem.LocalPlayerIsMaster);
        }

        [Fact]
        public void PlayerArrivalAndDepartureAreReported()
        {
            var (rig, room) = JoinedRoom();
            var connected = new List<int>();
            var disconnected = new List<int>();
            rig.EventSystem.OnPlayerConnected += connected.Add;
            rig.EventSystem.OnPlayerDisconnected += disconnected.Add;

            var newcomer = PhotonServicesRig.Server.AddRemotePlayer(room, "Newcomer");
            PhotonServicesRig.Frames();
            PhotonServicesRig.Server.RemoveRemotePlayer(room, newcomer);
            PhotonServicesRig.Frames();

            Assert.Equal(new[] { newcomer.ID }, connected);
            Assert.Equal(new[] { newcomer.ID }, disconnected);
        }
    }
}
