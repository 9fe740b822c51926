// Stands in for Photon PUN 1's enums (CloudRegionCode, ClientState, PhotonLogLevel, PhotonTargets, DisconnectCause,
// ReceiverGroup) and ExitGames.Client.Photon.DebugLevel: the members the game and its network classes use.
public enum CloudRegionCode
{
    eu,
    us,
    asia,
    jp,
    cae,
    ru,
    /// <summary>
    /// PUN gives none the value 4; here it is 6.
    /// </summary>
    none
}

public enum ClientState
{
    ConnectingToNameServer,
    ConnectedToNameServer,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Disconnected
}

public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational
}

public enum PhotonTargets
{
    All,
    Others
}

public enum ReceiverGroup
{
    Others
}

public enum DisconnectCause
{
    ExceptionOnConnect,
    InvalidAuthentication,
    DisconnectByServerTimeout
}

namespace ExitGames.Client.Photon
{
    public enum DebugLevel
    {
        ERROR
    }
}
