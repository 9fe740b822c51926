namespace General.BoolStateQueue.Interfaces
{
    /// <summary>
    /// Declares no members.
    /// </summary>
    public interface IBoolStateStack
    {
    }
}
