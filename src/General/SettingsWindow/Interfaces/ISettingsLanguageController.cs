using General.SettingsWindow.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace General.SettingsWindow.Interfaces
{
    /// <summary>
    /// Adds no members beyond binder logic and window Show and Close.
    /// </summary>
    public interface ISettingsLanguageController : ILogic<ESettingsLanguageLogicUnit>, IWindow
    {
    }
}
