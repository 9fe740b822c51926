// Stands in for Photon PUN 1's Region (a cloud region as the name server lists it: code and master server address).
public class Region
{
    internal Region(CloudRegionCode code, string hostAndPort)
    {
        Code = code;
        HostAndPort = hostAndPort;
    }

    public CloudRegionCode Code { get; }

    public string HostAndPort { get; }
}
