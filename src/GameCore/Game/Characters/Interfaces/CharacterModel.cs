/*
 * Declares the disposable state contract for a character. Read-only properties cover health,
 * visibility, movement and view values, and most have a matching setter. Damage and death have
 * their own entry points, and events report them. The two delegates at the end give the handler
 * shapes for OnDie and OnTakeDamage. OnDieDelegate takes the same arguments in the same order as
 * RaiseDieEvent, so an implementation can pass them straight through.
 */
using System;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Characters.Interfaces
{
    public interface ICharacterModel : IDisposable
    {
        string Nickname { get; }
        int Hp { get; }
        int MaxHp { get; }
        bool IsLive { get; }
        bool IsVisible { get; }
        Vector2 MoveDirection { get; }
        Vector3 Position { get; }
        Vector3 ViewPosition { get; }
        Vector3 Velocity { get; }
        Vector3 Rotation { get; }
        Vector3 LookPoint { get; }
        float MoveSpeed { get; }
        float MoveSpeedFactor { get; }
        void SetHp(int hp);
        void SetMaxHp(int hp);
        void SetMoveDirection(Vector2 direction);
        void SetRotation(Vector3 rotation);
        void SetPosition(Vector3 position, bool invokeOnChange = true);
        void SetViewPosition(Vector3 position);
        void SetVelocity(Vector3 velocity);
        void SetVisible(bool visible);
        void SetLookPoint(Vector3 lookdirection);
        void SetMoveSpeed(float moveSpeed);
        void SetMoveSpeedFactor(float factor);
        event OnDieDelegate OnDie;
        event OnHitDelegate OnTakeDamage;
        event Action<Vector3> OnChangePosition;
        void TakeDamage(int damage, EHitType hitType, EWeaponType weaponType, string weaponName,
            int damageOwnerId);

        /// <summary>
        /// The argument order here differs from TakeDamage: damageOwnerId comes before weaponName,
        /// and an int array named assists is added.
        /// </summary>
        void RaiseDieEvent(EHitType hitType, EWeaponType weaponType, int damageOwnerId, string weaponName,
            int[] assists);
    }

    public delegate void OnDieDelegate(EHitType hitType, EWeaponType weaponType, int damageOwnerId,
        string weaponName, int[] assists);

    public delegate void OnHitDelegate(EHitType hitType, EWeaponType weaponType, int damageOwnerId,
        int damage);
}
