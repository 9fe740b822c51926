// Stands in for Photon PUN 1's NetworkingPeer: the client side of the connection. Its operations go to the stand-in
// server in this process; the answers come back through a queue that PhotonHandler pumps on a following frame
// (paused while PhotonNetwork.isMessageQueueRunning is off), and PUN's named callbacks are sent to every live MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;

/// <summary>
/// Moves ClientState through Disconnected, the connecting states, ConnectedToNameServer or
/// ConnectedToMaster, JoinedLobby, Joining and Joined. The connect and join operations check the
/// state at once, log and return false when it is wrong, and otherwise queue their answer with
/// Deliver. Each queued answer keeps the _connection value from when it was queued, and
/// LoseConnection and SetOfflineMode raise that value, so answers still waiting from an earlier
/// connection are dropped. Rooms, region pings and reachability come from PhotonNetwork.Server, and
/// traffic is counted only while statistics are enabled.
/// </summary>
public class NetworkingPeer
{
    private readonly Queue<Action> _incoming = new Queue<Action>();
    private int _connection;
    private int _lastViewId;

    public ClientState State { get; internal set; } = ClientState.Disconnected;

    public List<Region> AvailableRegions { get; private set; }

    public CloudRegionCode CloudRegion { get; private set; } = CloudRegionCode.none;

    public ExitGames.Client.Photon.DebugLevel DebugOut { get; set; }

    public int DisconnectTimeout { get; set; }

    public TrafficStats TrafficStatsIncoming { get; private set; } = new TrafficStats();

    public TrafficStats TrafficStatsOutgoing { get; private set; } = new TrafficStats();

    public TrafficStatsGameLevel TrafficStatsGameLevel { get; private set; } = new TrafficStatsGameLevel();

    internal PhotonPlayer LocalPlayer { get; } = new PhotonPlayer(-1, "", true);

    internal Room CurrentRoom { get; private set; }

    internal string LobbyName { get; private set; } = "default";

    internal bool OfflineMode { get; private set; }

    internal bool IsMessageQueueRunning { get; set; } = true;

    internal bool StatisticsEnabled { get; set; }

    internal PhotonNetwork.EventCallback OnEventCall { get; set; }

    public void TrafficStatsReset()
    {
        TrafficStatsIncoming = new TrafficStats();
        TrafficStatsOutgoing = new TrafficStats();
        TrafficStatsGameLevel = new TrafficStatsGameLevel();
    }

    public bool ConnectToNameServer()
    {
        if (!CanConnect(false))
        {
            return false;
        }
        State = ClientState.ConnectingToNameServer;
        Deliver(() =>
        {
            if (ConnectFailed())
            {
                return;
            }
            State = ClientState.ConnectedToNameServer;
            AvailableRegions = PhotonNetwork.Server.RegionPings.Keys
                .Select(code => new Region(code, PhotonStandInServer.HostOf(code))).ToList();
            SendMonoMessage("OnConnectedToPhoton");
        });
        return true;
    }

    internal bool ConnectToRegion(CloudRegionCode region)
    {
        if (!CanConnect(true))
        {
            return false;
        }
        State = ClientState.ConnectingToMasterserver;
        Deliver(() =>
        {
            if (ConnectFailed())
            {
                return;
            }
            if (!PhotonNetwork.Server.RegionPings.ContainsKey(region))
            {
                Fail("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                return;
            }
            CloudRegion = region;
            State = ClientState.ConnectedToMaster;
            SendMonoMessage("OnConnectedToMaster");
        });
        return true;
    }

    internal bool JoinLobby(TypedLobby lobby)
    {
        if (State != ClientState.ConnectedToMaster)
        {
            Debug.LogError($"JoinLobby() failed. Client is not on the Master Server (state: {State}).");
            return false;
        }
        Deliver(() =>
        {
            LobbyName = lobby.Name;
            State = ClientState.JoinedLobby;
            SendMonoMessage("OnJoinedLobby");
            SendMonoMessage("OnReceivedRoomListUpdate");
        });
        return true;
    }

    // The game creates its rooms without a name (the server names them) in the current lobby.
    internal bool CreateRoom(RoomOptions options)
    {
        if (!StartJoining("CreateRoom"))
        {
            return false;
        }
        CountOutgoing(options.CustomRoomProperties);
        Deliver(() =>
        {
            var room = PhotonNetwork.Server.AddRoom(CloudRegion, LobbyName, Guid.NewGuid().ToString(), options.MaxPlayers,
                options.CustomRoomProperties, options.CustomRoomPropertiesForLobby);
            EnterRoom(room);
            SendMonoMessage("OnCreatedRoom");
            SendMonoMessage("OnJoinedRoom");
        });
        return true;
    }

    internal bool JoinRoom(string roomName)
    {
        var previous = State;
        if (!StartJoining("JoinRoom"))
        {
            return false;
        }
        Deliver(() =>
        {
            var room = PhotonNetwork.Server.FindRoom(CloudRegion, roomName);
            var error = room == null ? new object[] { (short)32758, "Game does not exist" }
                : room.IsFull ? new object[] { (short)32765, "Game full" }
                : null;
            if (error != null)
            {
                State = previous;
                SendMonoMessage("OnPhotonJoinRoomFailed", new object[] { error });
                return;
            }
            EnterRoom(room);
            SendMonoMessage("OnJoinedRoom");
        });
        return true;
    }

    internal bool JoinRandomRoom(Hashtable expectedProperties)
    {
        var previous = State;
        if (!StartJoining("JoinRandomRoom"))
        {
            return false;
        }
        Deliver(() =>
        {
            var room = PhotonNetwork.Server.Rooms.FirstOrDefault(r => r.Region == CloudRegion && r.Lobby == LobbyName
                && !r.IsFull && expectedProperties.Cast<DictionaryEntry>()
                    .All(e => r.Properties.ContainsKey(e.Key) && Equals(r.Properties[e.Key], e.Value)));
            if (room == null)
            {
                State = previous;
                SendMonoMessage("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
                return;
            }
            EnterRoom(room);
            SendMonoMessage("OnJoinedRoom");
        });
        return true;
    }

    internal RoomInfo[] GetRoomList()
    {
        if (State != ClientState.JoinedLobby)
        {
            return new RoomInfo[0];
        }
        return PhotonNetwork.Server.Rooms
            .Where(r => r.Region == CloudRegion && r.Lobby == LobbyName)
            .Select(r => new RoomInfo(r, true)).ToArray();
    }

    internal void Disconnect()
    {
        if (OfflineMode)
        {
            SetOfflineMode(false);
            Deliver(() => SendMonoMessage("OnDisconnectedFromPhoton"));
            return;
        }
        if (State == ClientState.Disconnected)
        {
            return;
        }
        LoseConnection();
        Deliver(() => SendMonoMessage("OnDisconnectedFromPhoton"));
    }

    // The server has lost this client (a test's DropConnection): PUN reports OnConnectionFail, then OnDisconnectedFromPhoton.
    internal void ConnectionLost()
    {
        if (State == ClientState.Disconnected)
        {
            return;
        }
        LoseConnection();
        Deliver(() =>
        {
            SendMonoMessage("OnConnectionFail", DisconnectCause.DisconnectByServerTimeout);
            SendMonoMessage("OnDisconnectedFromPhoton");
        });
    }

    internal void SetOfflineMode(bool offline)
    {
        if (offline == OfflineMode)
        {
            return;
        }
        if (offline && PhotonNetwork.connected)
        {
            Debug.LogError("Can't start OFFLINE mode while connected!");
            return;
        }
        OfflineMode = offline;
        _connection++;
        CurrentRoom = null;
        LocalPlayer.ID = offline ? 1 : -1;
        State = offline ? ClientState.ConnectedToMaster : ClientState.Disconnected;
        if (offline)
        {
            Deliver(() => SendMonoMessage("OnConnectedToMaster"));
        }
    }

    // The game sends its events to the others only (ReceiverGroup.Others), so none comes back to this client.
    internal bool RaiseEvent(object eventContent)
    {
        if (CurrentRoom == null)
        {
            Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room");
            return false;
        }
        // Nothing leaves this client here; the content is only counted as outgoing traffic,
        // whereas PUN sends the event to the other players in the room.
        CountOutgoing(eventContent);
        return true;
    }

    internal GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        if (CurrentRoom == null && !OfflineMode)
        {
            Debug.LogError($"Failed to Instantiate prefab: {prefabName}. Client should be in a room. Current state: {State}");
            return null;
        }
        // Only this client gets the object here, whereas PUN also sends an instantiation event so
        // that the other clients in the room create it too.
        CountOutgoing(prefabName);
        return CreateNetworkObject(prefabName, position, rotation, LocalPlayer, ++_lastViewId);
    }

    // Creates a networked object for its owner, as PUN does when it instantiates locally or on a remote client's request.
    internal static GameObject CreateNetworkObject(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner, int viewNumber)
    {
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError($"Failed to Instantiate prefab: {prefabName}. Verify the Prefab is in a Resources folder.");
            return null;
        }
        if (prefab.GetComponent<PhotonView>() == null)
        {
            Debug.LogError($"Failed to Instantiate prefab: {prefabName}. Prefab must have a PhotonView component.");
            return null;
        }
        var instance = UnityEngine.Object.Instantiate(prefab, position, rotation);
        var views = instance.GetComponentsInChildren<PhotonView>(true);
        for (var i = 0; i < views.Length; i++)
        {
            views[i].viewID = owner.ID * 1000 + viewNumber + i;
            views[i].ownerId = owner.ID;
        }
        var info = new PhotonMessageInfo(owner, PhotonNetwork.time, views[0]);
        foreach (var behaviour in instance.GetComponents<MonoBehaviour>())
        {
            Invoke(behaviour, "OnPhotonInstantiate", info);
        }
        SendMonoMessage("OnPhotonInstantiateAllNotify", info);
        return instance;
    }

    // Runs the answers that had arrived when this frame began.
    internal void Dispatch()
    {
        for (var count = _incoming.Count; count > 0 && IsMessageQueueRunning && _incoming.Count > 0; count--)
        {
            _incoming.Dequeue()();
        }
    }

    internal void Deliver(Action message, object content = null)
    {
        var connection = _connection;
        _incoming.Enqueue(() =>
        {
            if (connection != _connection)
            {
                return;
            }
            if (StatisticsEnabled)
            {
                TrafficStatsIncoming.Count(content);
                TrafficStatsGameLevel.TotalIncomingMessageCount++;
            }
            message();
        });
    }

    internal void CountOutgoing(object content)
    {
        if (StatisticsEnabled)
        {
            TrafficStatsOutgoing.Count(content);
            TrafficStatsGameLevel.TotalOutgoingMessageCount++;
        }
    }

    internal static void SendMonoMessage(string methodName, params object[] args)
    {
        if (PhotonNetwork.logLevel >= PhotonLogLevel.Informational)
        {
            Debug.Log($"PUN callback: {methodName}({string.Join(", ", args)})");
        }
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            Invoke(behaviour, methodName, args);
        }
    }

    private static void Invoke(MonoBehaviour behaviour, string methodName, params object[] args)
    {
        var method = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == methodName);
        if (method == null)
        {
            return;
        }
        try
        {
            method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
        }
        catch (TargetInvocationException exception)
        {
            Debug.LogException(exception.InnerException ?? exception);
        }
    }

    private bool CanConnect(bool fromNameServer)
    {
        if (OfflineMode)
        {
            Debug.LogWarning("Connect disabled the offline mode. No longer offline.");
            SetOfflineMode(false);
        }
        if (State == ClientState.Disconnected
            || (fromNameServer && State == ClientState.ConnectedToNameServer))
        {
            return true;
        }
        Debug.LogWarning($"Connect failed. Can only connect while disconnected (state: {State}).");
        return false;
    }

    private bool ConnectFailed()
    {
        if (!PhotonNetwork.Server.Reachable)
        {
            Fail("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
            return true;
        }
        if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppID))
        {
            Fail("OnFailedToConnectToPhoton", DisconnectCause.InvalidAuthentication);
            return true;
        }
        return false;
    }

    private void Fail(string callback, DisconnectCause cause)
    {
        State = ClientState.Disconnected;
        SendMonoMessage(callback, cause);
        SendMonoMessage("OnDisconnectedFromPhoton");
    }

    private bool StartJoining(string operation)
    {
        if (State != ClientState.ConnectedToMaster && State != ClientState.JoinedLobby)
        {
            Debug.LogError($"{operation} failed. Client is not on Master Server or not yet ready to call operations (state: {State}).");
            return false;
        }
        State = ClientState.Joining;
        return true;
    }

    private void EnterRoom(PhotonStandInServer.ServerRoom room)
    {
        PhotonNetwork.Server.AddPlayer(room, LocalPlayer);
        CurrentRoom = new Room(room);
        State = ClientState.Joined;
    }

    private void LoseConnection()
    {
        if (CurrentRoom != null)
        {
            PhotonNetwork.Server.RemovePlayer(CurrentRoom.ServerRoom, LocalPlayer);
            CurrentRoom = null;
        }
        LocalPlayer.ID = -1;
        CloudRegion = CloudRegionCode.none;
        State = ClientState.Disconnected;
        _connection++;
    }
}
