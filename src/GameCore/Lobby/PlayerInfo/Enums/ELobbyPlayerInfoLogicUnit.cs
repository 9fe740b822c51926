/*
 * Binder keys for lobby player info: nickname, danger, translator and retranslation.
 */
namespace GameCore.Lobby.PlayerInfo.Enums
{
    public enum ELobbyPlayerInfoLogicUnit
    {
        SetNickname, SetDanger, SetTranslator, Retranslate
    }
}
