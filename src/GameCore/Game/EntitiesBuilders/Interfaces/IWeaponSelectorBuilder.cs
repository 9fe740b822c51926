/*
 * Builds a weapon selector for the local player and exposes the current one through
 * CurrentWeaponSelector; disposable.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using System;

namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface IWeaponSelectorBuilder : IDisposable
    {
        IWeaponSelector CurrentWeaponSelector { get; }
        void Build(IPlayer localPlayer);
    }
}
