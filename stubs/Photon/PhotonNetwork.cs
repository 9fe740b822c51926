// Stands in for Photon PUN 1's PhotonNetwork: the static client API (connection state, lobby, rooms, local player,
// events, networked Instantiate, ping, server time) over the stand-in server in this process. Engine.Reset()
// destroys the hidden PhotonMono object; the next use then starts a fresh client and server.
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Properties and operations reach the peer and server only through Ensure, and most operations
/// just hand their call to NetworkingPeer.
/// </summary>
public static class PhotonNetwork
{
    private static PhotonHandler _handler;
    private static NetworkingPeer _peer;
    private static PhotonStandInServer _server;

    public delegate void EventCallback(byte eventCode, object content, int senderId);

    private static ServerSettings _serverSettings;
    private static PhotonLogLevel _logLevel;

    public static ServerSettings PhotonServerSettings
    {
        get
        {
            Ensure();
            return _serverSettings;
        }
    }

    public static PhotonLogLevel logLevel
    {
        get
        {
            Ensure();
            return _logLevel;
        }
        set
        {
            Ensure();
            _logLevel = value;
        }
    }

    public static NetworkingPeer networkingPeer => Peer;

    public static EventCallback OnEventCall
    {
        get => Peer.OnEventCall;
        set => Peer.OnEventCall = value;
    }

    public static bool offlineMode
    {
        get => Peer.OfflineMode;
        set => Peer.SetOfflineMode(value);
    }

    public static bool isMessageQueueRunning
    {
        get => Peer.IsMessageQueueRunning;
        set => Peer.IsMessageQueueRunning = value;
    }

    public static bool NetworkStatisticsEnabled
    {
        set => Peer.StatisticsEnabled = value;
    }

    public static bool connected => Peer.OfflineMode || (Peer.State != ClientState.Disconnected
        && Peer.State != ClientState.ConnectingToNameServer && Peer.State != ClientState.ConnectingToMasterserver);

    public static bool insideLobby => Peer.State == ClientState.JoinedLobby;

    public static bool inRoom => Peer.CurrentRoom != null;

    public static bool isMasterClient => player.IsMasterClient;

    public static PhotonPlayer player => Peer.LocalPlayer;

    public static string playerName
    {
        set => player.NickName = value;
    }

    public static Room room => Peer.CurrentRoom;

    public static double time => Server.Time;

    internal static NetworkingPeer Peer
    {
        get
        {
            Ensure();
            return _peer;
        }
    }

    internal static PhotonStandInServer Server
    {
        get
        {
            Ensure();
            return _server;
        }
    }

    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        return Peer.ConnectToRegion(region);
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        return Peer.JoinLobby(typedLobby);
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        // The room name and typedLobby are not passed on, so the server names the room and the
        // current lobby is used, whereas PUN uses the given name and lobby.
        return Peer.CreateRoom(roomOptions);
    }

    public static bool JoinRoom(string roomName)
    {
        return Peer.JoinRoom(roomName);
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        // expectedMaxPlayers is ignored, so rooms of any size match, whereas PUN matches only
        // rooms of that size unless the value is 0.
        return Peer.JoinRandomRoom(expectedCustomRoomProperties);
    }

    public static RoomInfo[] GetRoomList()
    {
        return Peer.GetRoomList();
    }

    public static void Disconnect()
    {
        Peer.Disconnect();
    }

    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        return Peer.RaiseEvent(eventContent);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Peer.Instantiate(prefabName, position, rotation);
    }

    // Round trip time to the master server of the connected region, as the stand-in server's setting gives it.
    public static int GetPing()
    {
        return Peer.CloudRegion == CloudRegionCode.none ? 0 : Server.RegionPings[Peer.CloudRegion];
    }

    private static void Ensure()
    {
        if (!ReferenceEquals(_handler, null) && _handler.gameObject != null)
        {
            return;
        }
        _server = new PhotonStandInServer();
        _peer = new NetworkingPeer();
        _serverSettings = new ServerSettings();
        _logLevel = PhotonLogLevel.ErrorsOnly;
        Ping.Answer = PhotonStandInServer.PingTime;
        var handlerObject = new GameObject("PhotonMono");
        Object.DontDestroyOnLoad(handlerObject);
        _handler = handlerObject.AddComponent<PhotonHandler>();
    }
}

public class ServerSettings
{
    public string AppID { get; set; }
}

public class RaiseEventOptions
{
    public ReceiverGroup Receivers { get; set; }
}
