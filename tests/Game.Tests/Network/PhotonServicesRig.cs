using GameCore.Game.Enums;
using Network.PhotonCloud;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Game.Tests.Network
{
    // The network services on one object, as SharedContainer creates them, over a fresh engine and Photon stand-in.
    internal class PhotonServicesRig
    {
        public PhotonServicesRig()
        {
            // Clears engine state left by earlier tests before any component is added.
            Engine.Reset();
            var gameObject = new GameObject("PhotonServices");
            gameObject.AddComponent<PhotonService>();
            gameObject.AddComponent<PhotonView>();
            Joiner = gameObject.AddComponent<PhotonRoomJoiner>();
            Creator = gameObject.AddComponent<PhotonRoomCreator>();
            Matchmaking = new PhotonMatchmaking();
            // Matchmaking needs the joiner and creator set before JoinOrCreateRoom is called on
            // it.
            Matchmaking.SetNetworkRoomJoiner(Joiner);
            Matchmaking.SetNetworkRoomCreator(Creator);
            Connector = gameObject.AddComponent<PhotonConnector>();
            RoomsProvider = gameObject.AddComponent<PhotonRoomsProvider>();
            EventSystem = gameObject.AddComponent<PhotonEventSystem>();
            DisconnectObserver = gameObject.AddComponent<PhotonDisconnectObserver>();
            RoomProperties = gameObject.AddComponent<PhotonRoomProperties>();
            PlayerCreatedProvider = gameObject.AddComponent<PhotonPlayerCreatedProvider>();
            // Configured last, after every service component exists on the object.
            Connector.Configure();
        }

        public PhotonRoomJoiner Joiner { get; }
        public PhotonRoomCreator Creator { get; }
        public PhotonMatchmaking Matchmaking { get; }
        public PhotonConnector Connector { get; }
        public PhotonRoomsProvider RoomsProvider { get; }
        public PhotonEventSystem EventSystem { get; }
        public PhotonDisconnectObserver DisconnectObserver { get; }
        public PhotonRoomProperties RoomProperties { get; }
        public PhotonPlayerCreatedProvider PlayerCreatedProvider { get; }

        public static PhotonStandInServer Server => PhotonStandInServer.Instance;

        /// <summary>
        /// Each frame advances the engine by 0.1 seconds; the default of three frames is what the
        /// tests use to let queued network work complete.
        /// </summary>
        public static void Frames(int count = 3)
        {
            for (var i = 0; i < count; i++)
            {
                Engine.Tick(0.1f);
            }
        }

        public void ConnectToLobby(CloudRegionCode region)
        {
            // Each stage starts the next from its success callback: name server, then the region's
            // game server, then the lobby named "lobby".
            Connector.ConnectToNameServer(() =>
                Connector.ConnectToGameServer(region, () =>
                    Connector.ConnectAndJoinLobby("lobby", null, null), null), null);
            // Eight frames give the three chained connection stages time to finish.
            Frames(8);
        }

        // A room of another player, with the properties its master sets (as PhotonRoomCreator does).
        public static PhotonStandInServer.ServerRoom RemoteRoom(CloudRegionCode region, string name, EGameMode gameMode, bool closed,
            byte maxPlayers = 10)
        {
            // Marking "gamePropertySetted" true presents the room as already set up by its master.
            var properties = new Hashtable
            {
                ["roomName"] = name,
                ["mapKey"] = "Map01",
                ["gameMode"] = gameMode,
                ["roomIsClosed"] = closed,
                ["gamePropertySetted"] = true
            };
            // The key list also names "roomRoundTimeLeft", which is not set here, and "Remote"
            // becomes the nickname of the room's player.
            return Server.CreateRemoteRoom(region, name, maxPlayers, properties,
                new[] { "roomName", "mapKey", "gameMode", "roomRoundTimeLeft", "roomIsClosed", "gamePropertySetted" }, "Remote");
        }

        // Connected to the lobby and joined to a remote room of the region, with the message queue running.
        public PhotonStandInServer.ServerRoom JoinRemoteRoom(EGameMode gameMode)
        {
            // The room is created on the server before connecting, so it already exists when the
            // lobby is joined.
            var room = RemoteRoom(CloudRegionCode.eu, "Room", gameMode, false);
            ConnectToLobby(CloudRegionCode.eu);
            // The join callback turns the message queue back on; without it, room messages would
            // not be processed.
            Joiner.JoinToRoom("Room", _ => PhotonNetwork.isMessageQueueRunning = true);
            Frames();
            return room;
        }
    }
}
