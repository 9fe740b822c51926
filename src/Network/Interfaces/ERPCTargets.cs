namespace Network.Interfaces
{
    /// <summary>
    /// Receivers of a remote call: every client, or all but the caller.
    /// </summary>
    public enum ERPCTargets
    {
        All,
        Others
    }
}
