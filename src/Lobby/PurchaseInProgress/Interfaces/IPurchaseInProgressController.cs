using General.WindowController.Interfaces;

namespace GameCore.Lobby.PurchaseInProgress.Interfaces
{
    public interface IPurchaseInProgressController : IWindow
    {
    }
}
