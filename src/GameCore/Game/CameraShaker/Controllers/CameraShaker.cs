/*
 * Model side of the camera shake: Shake sends the duration through the binder as a Shake event for
 * the view. BinderInitialize must be called first.
 */
using GameCore.Game.CameraShaker.Enums;
using GameCore.Game.CameraShaker.Interfaces;
using MVC.Interfaces;

namespace GameCore.Game.CameraShaker.Controllers
{
    public class CameraShaker : ICameraShaker
    {
        private IBinder<ECameraShakerLogicUnit> _binder;

        public void BinderInitialize(IBinder<ECameraShakerLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Shake(float duration)
        {
            _binder.InvokeEvent(ECameraShakerLogicUnit.Shake, duration);
        }
    }
}
