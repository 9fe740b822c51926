/*
 * Bullet contract with two setup calls: InitializationLogic takes the owner id, damage and weapon
 * data, and InitializationView takes the start position, direction and shot time.
 */
using System;
using GameCore.Game.Characters.Weapons.Data;
using UnityEngine;

namespace GameCore.Game.Characters.Bullets.Interfaces
{
    /// <summary>
    /// Компонент, представляющий пулю.
    /// </summary>
    public interface IBullet
    {
        int OwnerId { get; }
        int Damage { get; }
        WeaponData OwnerWeaponData { get; }
        /// <summary>
        /// Nullable, so a bullet may report no direction.
        /// </summary>
        Vector3? Direction { get; }
        Vector3 Dispersion { get; set; }
        void InitializationLogic(int ownerId, int damage, WeaponData weaponData);
        void InitializationView(Vector3 position, Vector3 direction, double shotTime);
        /// <summary>
        /// Registers the action to run on collision.
        /// </summary>
        void SetOnCollisionCallback(Action onCollision);
        void Despawn();
    }
}
