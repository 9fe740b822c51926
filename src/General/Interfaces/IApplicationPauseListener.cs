namespace General.Interfaces
{
    /// <summary>
    /// Registered through IUnityEventMediator to receive the pause flag.
    /// </summary>
    public interface IApplicationPauseListener
    {
        void ApplicationPause(bool state);
    }
}
