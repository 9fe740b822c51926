// Stands in for Photon PUN 1's RoomInfo (a room as the lobby lists it), Room (the joined room), RoomOptions, TypedLobby.
using System.Collections;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomInfo
{
    /// <summary>
    /// Reads the server room live, so a listed RoomInfo shows changes before any list update,
    /// unlike PUN's cached copy.
    /// </summary>
    internal readonly PhotonStandInServer.ServerRoom ServerRoom;
    private readonly bool _lobbyView;

    internal RoomInfo(PhotonStandInServer.ServerRoom serverRoom, bool lobbyView)
    {
        ServerRoom = serverRoom;
        _lobbyView = lobbyView;
    }

    public string Name => ServerRoom.Name;

    public byte MaxPlayers => ServerRoom.MaxPlayers;

    public int PlayerCount => ServerRoom.Players.Count;

    // In the lobby only the properties listed for the lobby are visible, as Photon sends them.
    public Hashtable CustomProperties
    {
        get
        {
            if (!_lobbyView)
            {
                return ServerRoom.Properties;
            }
            var listed = new Hashtable();
            foreach (DictionaryEntry entry in ServerRoom.Properties)
            {
                if (ServerRoom.PropertiesListedInLobby.Contains(entry.Key as string))
                {
                    listed[entry.Key] = entry.Value;
                }
            }
            return listed;
        }
    }
}

public class Room : RoomInfo
{
    internal Room(PhotonStandInServer.ServerRoom serverRoom) : base(serverRoom, false)
    {
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        PhotonNetwork.Server.SetRoomProperties(ServerRoom, propertiesToSet);
    }
}

public class RoomOptions
{
    public byte MaxPlayers { get; set; }

    public Hashtable CustomRoomProperties { get; set; }

    public string[] CustomRoomPropertiesForLobby { get; set; }
}

public class TypedLobby
{
    public TypedLobby(string name)
    {
        Name = name;
    }

    public string Name { get; }
}
