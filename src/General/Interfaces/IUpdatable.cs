namespace General.Interfaces
{
    /// <summary>
    /// Receives the elapsed deltaTime; IUnityEventMediator.Register accepts these objects.
    /// </summary>
    public interface IUpdatable
    {
        void CustomUpdate(float deltaTime);
    }
}
