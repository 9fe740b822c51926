/*
 * Opens and closes the search-game panel by raising `Open` and `Close` binder events;
 * `BinderInitialize` must be called before either.
 */
using GameCore.Lobby.SearchGame.Enums;
using GameCore.Lobby.SearchGame.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.SearchGame.Controllers
{
    public class SearchGameController : ISearchGameController
    {
        private IBinder<ESerchGameLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESerchGameLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Show()
        {
            _binder.InvokeEvent(ESerchGameLogicUnit.Open);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESerchGameLogicUnit.Close);
        }
    }
}
