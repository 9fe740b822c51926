/*
 * Checks that the player-created provider announces a player object spawned by another room
 * member, with that member's nickname, and does not announce the local player's own object.
 */
using System.Collections.Generic;
using GameCore.Game.Enums;
using Network.PhotonCloud;
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    public class PhotonPlayerCreatedProviderTests
    {
        private const string PlayerPrefab = "Characters/Players/Soldier";

        [Fact]
        public void RemotePlayerObjectIsAnnouncedWithNicknameOwnObjectIsNot()
        {
            var rig = new PhotonServicesRig();
            var room = rig.JoinRemoteRoom(EGameMode.Survival);
            var created = new List<(string nickname, GameObject playerObject)>();
            rig.PlayerCreatedProvider.Subscribe((nickname, playerObject) => created.Add((nickname, playerObject)));

            // The local player's own object is created first, so a single announcement afterwards
            // shows that it was skipped.
            new PhotonObjectCreator().Instantiate(PlayerPrefab, Vector3.zero, Quaternion.identity);
            PhotonServicesRig.Server.InstantiateFrom(room, room.Players[0], PlayerPrefab, Vector3.one, Quaternion.identity);
            PhotonServicesRig.Frames();

            var (nickname, playerObject) = Assert.Single(created);
            Assert.Equal("Remote", nickname);
            Assert.Equal(Vector3.one, playerObject.transform.position);
        }
    }
}
