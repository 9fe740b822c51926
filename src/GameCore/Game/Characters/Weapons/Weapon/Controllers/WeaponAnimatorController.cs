/*
 * Forwards a weapon's animation commands to its view as EWeaponAnimatorLogicUnit events on an
 * IBinder, passing boolean states as the event argument. It keeps no animation state of its own.
 */
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using MVC.Interfaces;
using Network.Interfaces;

namespace GameCore.Game.Characters.Weapons.Weapon.Controllers
{
    public class WeaponAnimatorController : IWeaponAnimatorController
    {
        private IBinder<EWeaponAnimatorLogicUnit> _binder;

        /// <summary>
        /// Must be called before any other method, since each one raises an event on _binder, which
        /// is null until then.
        /// </summary>
        public void BinderInitialize(IBinder<EWeaponAnimatorLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Shot()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Shot);
        }

        public void Jump()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Jump);
        }

        public void Reload()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Reload);
        }

        public void SetAimingState(bool state)
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.SetAiming, state);
        }

        public void ResetTriggers()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.ResetTriggers);
        }

        public void SetActive(bool state)
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.SetActive, state);
        }
    }
}
