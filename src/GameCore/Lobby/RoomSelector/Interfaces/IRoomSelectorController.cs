using GameCore.Lobby.RoomSelector.Enums;
using General.Interfaces;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.RoomSelector.Interfaces
{
    /// <summary>
    /// Initialization is separate from construction and has to be called explicitly.
    /// </summary>
    public interface IRoomSelectorController : ILogic<ERoomSelectorLogicUnit>, IWindow, IUpdatable
    {
        void Initialization();
    }
}
