/*
 * Declares the lobby avatar input controller, which receives the current skin model as
 * SkinModelData.
 */
using GameCore.Lobby.LobbyAvatarController.Implementations;
using GameCore.Lobby.LobbyAvatarInputController.Enums;
using MVC.Interfaces;

namespace GameCore.Lobby.LobbyAvatarInputController.Interfaces
{
    public interface ILobbyAvatarInputController : ILogic<ELobbyAvatarInputLogicUnit>
    {
        void SetCurrentSkinModelData(SkinModelData skinModelData);
    }
}
