/*
 * Declares the lobby windows controller, an IWindow that selects a window by ELobbyWindowType.
 */
using GameCore.Lobby.LobbyWindows.Enums;
using General.WindowController.Interfaces;
using GameCore.Lobby.Enums;
using MVC.Interfaces;

namespace GameCore.Lobby.LobbyWindows.Interfaces
{
    public interface ILobbyWindowsController : ILogic<ELobbyWindowsLogicUnit>, IWindow
    {
        void SelectWindow(ELobbyWindowType windowType);
    }
}
