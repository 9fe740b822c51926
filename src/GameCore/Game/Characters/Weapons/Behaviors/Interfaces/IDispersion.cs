/*
 * Per-frame, disposable spread logic for a weapon: it takes WeaponData, is told of each shot, and
 * returns a dispersion vector.
 */
using System;
using GameCore.Game.Characters.Weapons.Data;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Behaviors.Interfaces
{
    public interface IDispersionBehavior : IUpdatable, IDisposable
    {
        void Shoot();
        void SetWeaponData(WeaponData weaponData);
        Vector3 CalculateDispersion();
    }
}
