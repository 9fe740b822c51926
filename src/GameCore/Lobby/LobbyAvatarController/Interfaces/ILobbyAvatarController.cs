/*
 * Declares registering player model GameObjects by name and selecting one by name.
 */
using UnityEngine;

namespace GameCore.Lobby.LobbyAvatarController.Interfaces
{
    public interface ILobbyAvatarController
    {
        void AddPlayerModel(string modelName, GameObject modelObject);
        void SelectModel(string modelName);
    }
}
