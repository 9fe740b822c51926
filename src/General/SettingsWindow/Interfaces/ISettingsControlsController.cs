using General.SettingsWindow.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace General.SettingsWindow.Interfaces
{
    /// <summary>
    /// Window states are passed in here, whereas SettingsServerController uses ELobbyWindowType
    /// states directly.
    /// </summary>
    public interface ISettingsControlsController<TWindowType> : ILogic<ESettingsControlsLogicUnit>, IWindow
        where TWindowType : struct
    {
        void SetFsmStates(TWindowType openState, TWindowType backState, TWindowType closeState);
    }
}
