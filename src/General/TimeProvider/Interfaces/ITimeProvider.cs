namespace General.TimeProvider.Interfaces
{
    /// <summary>
    /// A read-only time value as a float.
    /// </summary>
    public interface ITimeProvider
    {
        float Time { get; }
    }
}
