using General.Interfaces;
using General.SettingsWindow.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;
using Network.Interfaces;

namespace General.SettingsWindow.Interfaces
{
    /// <summary>
    /// InitializeRegions must run before the first CustomUpdate, which requests pings for those
    /// regions at once.
    /// </summary>
    public interface ISettingsServerController : ILogic<ESettingsServerLogicUnit>, IWindow, IUpdatable
    {
        void InitializeRegions(CloudRegionCode[] regions);
    }
}
