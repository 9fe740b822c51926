using GameCore.Lobby.SearchGame.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.SearchGame.Interfaces
{
    /// <summary>
    /// Declares no members of its own. Everything comes from ILogic and IWindow.
    /// </summary>
    public interface ISearchGameController : ILogic<ESerchGameLogicUnit>, IWindow
    {
    }
}
