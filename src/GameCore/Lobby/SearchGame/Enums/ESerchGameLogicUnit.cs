namespace GameCore.Lobby.SearchGame.Enums
{
    /// <summary>
    /// Only open and close events exist for this window.
    /// </summary>
    public enum ESerchGameLogicUnit
    {
        Open, Close
    }
}
