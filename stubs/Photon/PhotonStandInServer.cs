// Stand-in for the Photon Cloud (name server, regional master servers and game servers) in this process: the regions
// with their round trip times (a setting), the rooms in memory, and the other clients of a room as a test plays them
// (CreateRemoteRoom, AddRemotePlayer, RaiseEventFrom, InstantiateFrom, RemoveRemotePlayer, DropConnection). Not part of PUN's API.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;

public class PhotonStandInServer
{
    private const string HostSuffix = ".photon-standin.local";

    private readonly Dictionary<int, int> _lastViewIds = new Dictionary<int, int>();

    public class ServerRoom
    {
        internal CloudRegionCode Region { get; set; }
        internal string Lobby { get; set; }
        internal string Name { get; set; }
        internal byte MaxPlayers { get; set; }
        internal Hashtable Properties { get; } = new Hashtable();
        internal string[] PropertiesListedInLobby { get; set; }
        public List<PhotonPlayer> Players { get; } = new List<PhotonPlayer>();
        internal int MasterClientId { get; set; }
        internal int LastActorId { get; set; }
        internal bool IsFull => MaxPlayers != 0 && Players.Count >= MaxPlayers;
    }

    public static PhotonStandInServer Instance => PhotonNetwork.Server;

    // Round trip time in milliseconds from this machine to each region's master server.
    public Dictionary<CloudRegionCode, int> RegionPings { get; } = new Dictionary<CloudRegionCode, int>
    {
        { CloudRegionCode.eu, 45 },
        { CloudRegionCode.ru, 60 },
        { CloudRegionCode.us, 115 },
        { CloudRegionCode.cae, 125 },
        { CloudRegionCode.asia, 190 },
        { CloudRegionCode.jp, 230 }
    };

    public bool Reachable { get; set; } = true;

    internal List<ServerRoom> Rooms { get; } = new List<ServerRoom>();

    // Server time in seconds: the engine's real-time clock, which the frame loop advances.
    internal double Time => UnityEngine.Time.realtimeSinceStartup;

    internal static string HostOf(CloudRegionCode region) => region + HostSuffix + ":5055";

    // What a ping to a master server's host answers (-1: no such host); UnityEngine.Ping answers with it.
    internal static int PingTime(string host)
    {
        var server = Instance;
        return server.RegionPings.Keys.Where(c => host == c + HostSuffix).Select(c => server.RegionPings[c])
            .DefaultIfEmpty(-1).First();
    }

    internal ServerRoom FindRoom(CloudRegionCode region, string name)
    {
        return Rooms.FirstOrDefault(r => r.Region == region && r.Name == name);
    }

    // A room that another client created (it stays in the room), for the lobby and matchmaking to find.
    public ServerRoom CreateRemoteRoom(CloudRegionCode region, string name, byte maxPlayers, Hashtable properties,
        string[] propertiesListedInLobby, string creatorNickName)
    {
        var room = AddRoom(region, "lobby", name, maxPlayers, properties, propertiesListedInLobby);
        AddPlayer(room, new PhotonPlayer(0, creatorNickName, false));
        return room;
    }

    public PhotonPlayer AddRemotePlayer(ServerRoom room, string nickName)
    {
        var player = new PhotonPlayer(0, nickName, false);
        AddPlayer(room, player);
        ToLocalIn(room, () => NetworkingPeer.SendMonoMessage("OnPhotonPlayerConnected", player));
        return player;
    }

    public void RemoveRemotePlayer(ServerRoom room, PhotonPlayer player)
    {
        RemovePlayer(room, player);
        ToLocalIn(room, () => NetworkingPeer.SendMonoMessage("OnPhotonPlayerDisconnected", player));
    }

    public void RaiseEventFrom(ServerRoom room, PhotonPlayer sender, byte eventCode, object content)
    {
        ToLocalIn(room, () => PhotonNetwork.OnEventCall?.Invoke(eventCode, content, sender.ID), content);
    }

    public void InstantiateFrom(ServerRoom room, PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        var viewNumber = _lastViewIds.TryGetValue(owner.ID, out var last) ? last + 1 : 1;
        _lastViewIds[owner.ID] = viewNumber;
        ToLocalIn(room, () => NetworkingPeer.CreateNetworkObject(prefabName, position, rotation, owner, viewNumber), prefabName);
    }

    // The server loses the local client (timeout): it gets OnConnectionFail and OnDisconnectedFromPhoton.
    public void DropConnection()
    {
        PhotonNetwork.Peer.ConnectionLost();
    }

    internal ServerRoom AddRoom(CloudRegionCode region, string lobby, string name, byte maxPlayers, Hashtable properties,
        string[] propertiesListedInLobby)
    {
        var room = new ServerRoom
        {
            Region = region,
            Lobby = lobby,
            Name = name,
            MaxPlayers = maxPlayers,
            PropertiesListedInLobby = propertiesListedInLobby ?? new string[0]
        };
        Merge(room.Properties, properties);
        Rooms.Add(room);
        return room;
    }

    internal void AddPlayer(ServerRoom room, PhotonPlayer player)
    {
        player.ID = ++room.LastActorId;
        room.Players.Add(player);
        if (room.Players.Count == 1)
        {
            room.MasterClientId = player.ID;
        }
        RoomListChanged();
    }

    internal void RemovePlayer(ServerRoom room, PhotonPlayer player)
    {
        room.Players.Remove(player);
        if (room.Players.Count == 0)
        {
            Rooms.Remove(room);
        }
        else if (room.MasterClientId == player.ID)
        {
            var master = room.Players.OrderBy(p => p.ID).First();
            room.MasterClientId = master.ID;
            ToLocalIn(room, () => NetworkingPeer.SendMonoMessage("OnMasterClientSwitched", master));
        }
        RoomListChanged();
    }

    internal void SetRoomProperties(ServerRoom room, Hashtable properties)
    {
        Merge(room.Properties, properties);
        var changed = Copy(properties);
        ToLocalIn(room, () => NetworkingPeer.SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", changed), changed);
        RoomListChanged();
    }

    internal void SetPlayerProperties(PhotonPlayer player, Hashtable properties)
    {
        Merge(player.CustomProperties, properties);
        var room = Rooms.FirstOrDefault(r => r.Players.Contains(player));
        if (room != null)
        {
            var changed = Copy(properties);
            ToLocalIn(room, () => NetworkingPeer.SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { player, changed } }), changed);
        }
    }

    private void ToLocalIn(ServerRoom room, System.Action message, object content = null)
    {
        var peer = PhotonNetwork.Peer;
        if (peer.CurrentRoom != null && peer.CurrentRoom.ServerRoom == room)
        {
            peer.Deliver(message, content);
        }
    }

    private void RoomListChanged()
    {
        if (PhotonNetwork.insideLobby)
        {
            // Each change reaches a client in the lobby at once here; Photon's master server sends
            // room list updates to the lobby at intervals.
            PhotonNetwork.Peer.Deliver(() => NetworkingPeer.SendMonoMessage("OnReceivedRoomListUpdate"));
        }
    }

    // Photon merges new values in and removes the keys set to null.
    private static void Merge(Hashtable target, Hashtable changes)
    {
        if (changes == null)
        {
            return;
        }
        foreach (DictionaryEntry entry in changes)
        {
            if (entry.Value == null)
            {
                target.Remove(entry.Key);
            }
            else
            {
                target[entry.Key] = entry.Value;
            }
        }
    }

    private static Hashtable Copy(Hashtable source)
    {
        var copy = new Hashtable();
        foreach (DictionaryEntry entry in source)
        {
            copy[entry.Key] = entry.Value;
        }
        return copy;
    }
}
