using System;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Characters.Containers.Interfaces
{
    /// <summary>
    /// Контейнер системы аватара для связи системы игрока и его управлением зарядом.
    /// </summary>
    public interface IWeaponsContainer : IDisposable
    {
        /// <summary>
        /// Passes a string for the new weapon, not the IWeapon, so handlers read CurrentWeapon for
        /// the object.
        /// </summary>
        event Action<string> OnChangeCurrentWeapon;
        /// <summary>
        /// Carries the new aim state as a bool.
        /// </summary>
        event Action<bool> OnChangeAimState;
        /// <summary>
        /// Raised when the current weapon shoots. It has no arguments, so handlers read
        /// CurrentWeapon and Owner for context.
        /// </summary>
        event Action OnCurrentWeaponShot;
        
        /// <summary>
        /// Владелец системы оружия.
        /// </summary>
        ICharacter Owner { get; }
        
        /// <summary>
        /// Оружие по умолчанию.
        /// </summary>
        IWeapon DefaultWeapon { get; }

        /// <summary>
        /// Текущее оружие.
        /// </summary>
        IWeapon CurrentWeapon { get; }
        
        /// <summary>
        /// Сигнал о том, что есть оружие.
        /// </summary>
        bool HasWeapon { get; }
        
        /// <summary>
        /// Установка оружия по умолчанию.
        /// </summary>
        void SetDefaultWeapon(IWeapon defaultWeapon);

        /// <summary>
        /// Установка текущего оружия.
        /// </summary>
        /// <param name="weapon">Оружие.</param>
        void SetCurrentWeapon(IWeapon weapon);
        
        /// <summary>
        /// Установка владельца.
        /// </summary>
        /// <param name="owner">Владелец.</param>
        void SetOwner(ICharacter owner);
        
        /// <summary>
        /// Устанавливает видимость для оружия.
        /// </summary>
        /// <param name="visible">Если true - установить видимость.</param>
        void SetWeaponsVisibleState(bool visible);
    }
}
