/*
 * Checks that a room property set through PhotonRoomProperties reaches its change subscribers one
 * engine frame later, not during the SetProperty call.
 */
using GameCore.Game.Enums;
using Xunit;

namespace Game.Tests.Network
{
    public class PhotonRoomPropertiesTests
    {
        [Fact]
        public void ChangeBySetPropertyReachesSubscribersOnNextFrame()
        {
            var rig = new PhotonServicesRig();
            rig.ConnectToLobby(CloudRegionCode.eu);
            rig.Matchmaking.JoinOrCreateRoom("Forest", 20, EGameMode.Deathmatch, _ => PhotonNetwork.isMessageQueueRunning = true);
            PhotonServicesRig.Frames();
            var calls = 0;
            rig.RoomProperties.SubscribeChangeProperty("roomIsClosed", () => calls++);
            // Zeroed after subscribing so that only notifications caused by SetProperty below are
            // counted.
            calls = 0;

            rig.RoomProperties.SetProperty("roomIsClosed", true);
            Assert.Equal(0, calls);
            PhotonServicesRig.Frames(1);

            Assert.Equal(1, calls);
            Assert.Equal(true, rig.RoomProperties.GetProperty("roomIsClosed"));
        }
    }
}
