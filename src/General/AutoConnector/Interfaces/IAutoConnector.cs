using General.Interfaces;

namespace General.AutoConnector.Interfaces
{
    /// <summary>
    /// Takes the candidate regions and the nickname to connect with. onComplete reports when the
    /// connection is done.
    /// </summary>
    public interface IAutoConnector : IUpdatable
    {
        void ConnectToBestServer(CloudRegionCode[] regions, string nickname, System.Action onComplete);
    }
}
