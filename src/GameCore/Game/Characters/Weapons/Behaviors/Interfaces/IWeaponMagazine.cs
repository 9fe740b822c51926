/*
 * Tracks a weapon's bullet counts and its reload status and progress. It updates each frame and
 * reports reload Start and Done through OnReload. Bullet and ammo changes raise events with no
 * arguments.
 */
using System;
using GameCore.Game.Characters.Weapons.Enums;
using General.Interfaces;

namespace GameCore.Game.Characters.Weapons.Behaviors.Interfaces
{
    public interface IWeaponMagazine : IUpdatable, IDisposable
    {
        event Action<EReloadState> OnReload;
        event Action OnChangeBullet;
        event Action OnChangeAmmo;
        int TotalBulletCount { get; }
        int BulletCount { get; }
        int BulletCountInMagazine { get; }
        bool IsReloading { get; }
        float ReloadProgress { get; }
        void PopAmmo();
        void Reload();
        void OnChangeAmmoInvoke();
    }
}
