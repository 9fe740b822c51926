/*
 * Window logic that shows or hides the purchase-in-progress view by raising Show and Close binder
 * events with no payload; it registers no listeners of its own.
 */
using GameCore.Lobby.PurchaseInProgress.Enums;
using GameCore.Lobby.PurchaseInProgress.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.PurchaseInProgress.Controllers
{
    public class PurchaseInProgressController : IPurchaseInProgressController, ILogic<EPurchaseInProgressLogicUnit>
    {
        private IBinder<EPurchaseInProgressLogicUnit> _binder;

        public void BinderInitialize(IBinder<EPurchaseInProgressLogicUnit> binder)
        {
            _binder = binder;
        }
        
        /// <summary>
        /// Show and Close use _binder directly, so BinderInitialize must run first.
        /// </summary>
        public void Show()
        {
            _binder.InvokeEvent(EPurchaseInProgressLogicUnit.Show, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(EPurchaseInProgressLogicUnit.Close, null);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
