/*
 * Forwards a hit to the bound view as a DrawHittingScreenImage event with no payload;
 * BinderInitialize must run before Hit, since _binder starts out null.
 */
using GameCore.Game.Characters.Player.HittingScreenDrawable.Enums;
using GameCore.Game.Characters.Player.HittingScreenDrawable.Interfaces;
using MVC.Interfaces;

namespace GameCore.Game.Characters.Player.HittingScreenDrawable.Controllers
{
    public class HittingScreenController : IHittingScreenDrawable, ILogic<EHittingScreenDrawableLogicUnit>
    {
        private IBinder<EHittingScreenDrawableLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<EHittingScreenDrawableLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Hit()
        {
            _binder.InvokeEvent(EHittingScreenDrawableLogicUnit.DrawHittingScreenImage, null);
        }
    }
}
