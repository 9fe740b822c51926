/*
 * Initialize binds a player, SelectWeapon picks a weapon by index or key, and UpdateView refreshes
 * the view.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Enums;
using MVC.Interfaces;
using System;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces
{
    public interface IWeaponSelector : ILogic<EWeaponSelectorLogicUnit>, IDisposable
    {
        void Initialize(IPlayer player);
        void SelectWeapon(int index);
        void SelectWeapon(string weaponKey);
        void UpdateView();
    }
}
