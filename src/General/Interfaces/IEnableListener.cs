namespace General.Interfaces
{
    /// <summary>
    /// Implemented by IUnityEventMediator alongside IDisableListener.
    /// </summary>
    public interface IEnableListener
    {
        void OnEnable();
    }
}
