/*
 * Names the two lobby states, Normal and Blocked.
 */
namespace GameCore.Lobby
{
    public enum ELobbyState
    {
        Normal, Blocked
    }
}
