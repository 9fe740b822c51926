namespace General.Interfaces
{
    /// <summary>
    /// Implemented by IUnityEventMediator alongside IEnableListener.
    /// </summary>
    public interface IDisableListener
    {
        void OnDisable();
    }
}
