/*
 * Joins the binder-driven logic contract with the window interface for the purchase-in-progress
 * overlay.
 */
using GameCore.Lobby.PurchaseInProgress.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.PurchaseInProgress.Interfaces
{
    public interface IPurchaseInProgressController : ILogic<EPurchaseInProgressLogicUnit>, IWindow
    {
    }
}
