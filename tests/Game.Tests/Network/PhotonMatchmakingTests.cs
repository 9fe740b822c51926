/*
 * Tests matchmaking, joining by name and the room list against the rig's server regions. Rooms set
 * up with RemoteRoom are visible to the lobby, and a join or create reports its result through a
 * callback once frames run. Creating makes this client master and writes the round properties;
 * joining picks only an open room of the same mode.
 */
using GameCore.Game.Enums;
using Xunit;

namespace Game.Tests.Network
{
    public class PhotonMatchmakingTests
    {
        [Fact]
        public void CreatesRoomWithRoundPropertiesWhenNoneToJoin()
        {
            var rig = new PhotonServicesRig();
            rig.ConnectToLobby(CloudRegionCode.eu);
            // Initialize's first value, 300, comes back as roomRoundTimeLeft; the other two are
            // not checked here.
            rig.Creator.Initialize(300f, 60f, 30f);
            bool? result = null;

            // With no room in the region it creates one: this client becomes master, map and mode
            // are stored, the room is open and MaxPlayers is 20 as a byte.
            rig.Matchmaking.JoinOrCreateRoom("Forest", 20, EGameMode.Survival, r => result = r);
            PhotonServicesRig.Frames();

            Assert.True(result);
            Assert.True(PhotonNetwork.isMasterClient);
            Assert.Equal("Forest", rig.RoomProperties.GetProperty("mapKey"));
            Assert.Equal(EGameMode.Survival, rig.RoomProperties.GetProperty("gameMode"));
            Assert.Equal(300f, rig.RoomProperties.GetProperty("roomRoundTimeLeft"));
            Assert.Equal(false, rig.RoomProperties.GetProperty("roomIsClosed"));
            Assert.Equal((byte)20, PhotonNetwork.room.MaxPlayers);
        }

        [Fact]
        public void JoinsOpenRoomOfSameModeOnly()
        {
            var rig = new PhotonServicesRig();
            // Of three eu rooms only one is Survival and open, so joining it brings its player
            // count to 2 and leaves this client not master.
            PhotonServicesRig.RemoteRoom(CloudRegionCode.eu, "Deathmatch room", EGameMode.Deathmatch, false);
            PhotonServicesRig.RemoteRoom(CloudRegionCode.eu, "Closed room", EGameMode.Survival, true);
            var open = PhotonServicesRig.RemoteRoom(CloudRegionCode.eu, "Open room", EGameMode.Survival, false);
            rig.ConnectToLobby(CloudRegionCode.eu);
            bool? result = null;

            rig.Matchmaking.JoinOrCreateRoom("Forest", 20, EGameMode.Survival, r => result = r);
            PhotonServicesRig.Frames();

            Assert.True(result);
            Assert.Equal("Open room", PhotonNetwork.room.Name);
            Assert.Equal(2, open.Players.Count);
            Assert.False(PhotonNetwork.isMasterClient);
        }

        [Fact]
        public void JoiningRoomThatIsGoneFails()
        {
            var rig = new PhotonServicesRig();
            rig.ConnectToLobby(CloudRegionCode.eu);
            bool? result = null;

            rig.Joiner.JoinToRoom("No such room", r => result = r);
            PhotonServicesRig.Frames();

            Assert.False(result);
            Assert.False(PhotonNetwork.inRoom);
        }

        [Fact]
        public void RoomListShowsSetUpRoomsOfTheRegion()
        {
            var rig = new PhotonServicesRig();
            PhotonServicesRig.RemoteRoom(CloudRegionCode.eu, "Ready", EGameMode.Survival, false);
            PhotonServicesRig.RemoteRoom(CloudRegionCode.us, "Far away", EGameMode.Survival, false);
            // A room created without properties is left out, like the us room, so only "Ready" is
            // listed, with map Map01 and one player as RemoteRoom set it up.
            PhotonServicesRig.Server.CreateRemoteRoom(CloudRegionCode.eu, "Not set up", 10, null, null, "Remote");
            rig.ConnectToLobby(CloudRegionCode.eu);

            var rooms = rig.RoomsProvider.GetRooms();

            var room = Assert.Single(rooms);
            Assert.Equal("Ready", room.Id);
            Assert.Equal("Map01", room.MapKey);
            Assert.Equal(1, room.CountPlayers);
            Assert.Equal(10, room.MaxPlayers);
            Assert.False(room.RoomIsClosed);
        }
    }
}
