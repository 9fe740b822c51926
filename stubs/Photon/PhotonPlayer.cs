// Stands in for Photon PUN 1's PhotonPlayer: an actor in a room (ID, NickName, custom properties, master flag).
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    internal PhotonPlayer(int id, string nickName, bool isLocal)
    {
        ID = id;
        NickName = nickName;
        IsLocal = isLocal;
    }

    public int ID { get; internal set; }

    public string NickName { get; set; }

    public bool IsLocal { get; }

    public Hashtable CustomProperties { get; } = new Hashtable();

    public bool IsMasterClient => PhotonNetwork.offlineMode
        ? IsLocal
        : PhotonNetwork.room != null && PhotonNetwork.room.ServerRoom.MasterClientId == ID;

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        PhotonNetwork.Server.SetPlayerProperties(this, propertiesToSet);
    }

    public override string ToString() => $"#{ID} '{NickName}'";
}
