/*
 * Drives weapon animations: shot, jump, reload, an aiming flag, trigger reset and active state,
 * each also named as an EWeaponAnimatorLogicUnit.
 */
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using General.Interfaces;
using MVC.Interfaces;

namespace GameCore.Game.Characters.Weapons.Weapon.Interfaces
{
    public interface IWeaponAnimatorController : ILogic<EWeaponAnimatorLogicUnit>
    {
        void Shot();
        void Jump();
        void Reload();
        void SetAimingState(bool state);
        void ResetTriggers();
        void SetActive(bool state);
    }
}
