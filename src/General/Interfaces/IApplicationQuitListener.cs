namespace General.Interfaces
{
    /// <summary>
    /// Registered through IUnityEventMediator.Register to receive quit notifications.
    /// </summary>
    public interface IApplicationQuitListener
    {
        void OnApplicationQuit();
    }
}
