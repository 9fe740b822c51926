using General.SettingsWindow.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace General.SettingsWindow.Interfaces
{
    /// <summary>
    /// Initialize and SetFsmStates are separate setup calls; the states are passed in, not fixed.
    /// </summary>
    public interface ISettingsGeneralController<TWindowType> : ILogic<ESettingsGeneralLogicUnit>, IWindow
        where TWindowType : struct
    {
        void Initialize();
        void SetFsmStates(TWindowType openState, TWindowType closeState);
    }
}
