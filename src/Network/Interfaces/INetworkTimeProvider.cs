/*
 * Exposes the network time as a double.
 */
namespace Network.Interfaces
{
    public interface INetworkTimeProvider
    {
        double NetworkTime { get; }
    }
}
