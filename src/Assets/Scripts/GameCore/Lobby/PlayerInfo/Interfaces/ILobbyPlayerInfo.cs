namespace GameCore.Lobby.PlayerInfo.Interfaces
{
    public interface ILobbyPlayerInfo
    {
        void SetNickname(string nickname);
        void SetDanger(int danger);
    }
}
