/*
 * Declares a disposable weapon that is both an inventory item and a logic keyed by
 * EWeaponLogicUnit. It exposes its data, its owning character and three collaborators: an animator
 * controller, a magazine and an aim behavior. It also carries selection and visibility state,
 * setters for view placement and networking, and three ways to shoot. OnShot lets listeners react
 * to shots.
 */
using System;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using MVC.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using Network.Interfaces;
using UnityEngine;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Weapons.Weapon.Interfaces
{
    public interface IWeapon : IInventoryItem, ILogic<EWeaponLogicUnit>, IDisposable
    {
        WeaponData WeaponData { get; }
        ICharacter Owner { get; }
        IWeaponAnimatorController WeaponAnimatorController { get; }
        IWeaponMagazine WeaponMagazine { get; }
        IWeaponAimBehavior AimBehavior { get; }
        bool Selected { get; }
        bool Visible { get; }
        void SetRotationToPosition(Vector3 position);
        void SetVisible(bool visible);
        void SetVisibleHands(bool visible);
        void SetHandsMaterial(Material material);
        void SetSelectedState(bool state);
        void SetParent(Transform parentTransform);
        void SetRpcController(INetworkRPCController networkRpcController);
        void SetViewportShotValues(Vector2 values);
        bool GetShootAvailable();
        void ShotToCameraDirection();
        void ShotToWeaponDirection();
        /// <summary>
        /// A shot received over the network carries its origin, its direction and a double
        /// timestamp.
        /// </summary>
        void NetworkShot(Vector3 position, Vector3 direction, double shotTime);
        event Action OnShot;
    }
}
