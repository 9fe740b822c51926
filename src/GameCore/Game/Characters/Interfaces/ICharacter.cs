using System;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.Interfaces;

namespace GameCore.Game.Characters.Interfaces
{
    /// <summary>
    /// Компонент, представляющий игрового персонажа.
    /// </summary>
    public interface ICharacter : IHavePosition, IDisposable
    {
        #region Events
        
        /// <summary>
        /// Событие при смерти персонажа.
        /// </summary>
        event Action OnDie;
        
        /// <summary>
        /// Событие при возрождении персонажа.
        /// </summary>
        event Action OnSpawn;
        
        /// <summary>
        /// Событие при уничтожении персонажа.
        /// </summary>
        event Action OnDispose;

        #endregion

        #region Properties

        /// <summary>
        /// Id персонажа.
        /// </summary>
        int Id { get; }
        
        /// <summary>
        /// Признак того, что это локальный персонаж.
        /// </summary>
        bool IsLocal { get; }
        
        /// <summary>
        /// Признак того, что это бот.
        /// </summary>
        bool IsBot { get; }
        
        /// <summary>
        /// Неуязвимость от взаимодействий.
        /// </summary>
        bool IsInvulnerability { get; }

        /// <summary>
        /// Никнейм персонажа.
        /// </summary>
        string Nickname { get; }

        /// <summary>
        /// Тип камеры.
        /// </summary>
        ECameraControllerType CameraControllerType { get; }
        
        /// <summary>
        /// Модель персонажа.
        /// </summary>
        ICharacterModel Model { get; }

        /// <summary>
        /// Контейнер системы оружия персонажа.
        /// </summary>
        IWeaponsContainer WeaponsContainer { get; }
        
        /// <summary>
        /// Контейнер статистики персонажа.
        /// </summary>
        IStatisticContainer StatisticContainer { get; }
        
        /// <summary>
        /// Инвентарь.
        /// </summary>
        IInventory Inventory { get; }
        
        /// <summary>
        /// Контроллер попадания аватара.
        /// </summary>
        IAvatarHittingController AvatarHittingController { get; }

        /// <summary>
        /// Контроллер анимаций аватара.
        /// </summary>
        IAvatarAnimationController AvatarAnimationController { get; }
        
        /// <summary>
        /// Трансформы точек аватара.
        /// </summary>
        AvatarTransformPoints AvatarTransformPoints { get; }
        
        #endregion

        #region Methods

        /// <summary>
        /// Смерть персонажа.
        /// </summary>
        void Die();

        /// <summary>
        /// Возрождение персонажа.
        /// </summary>
        void Spawn();

        /// <summary>
        /// Уничтожить.
        /// </summary>
        void Destroy();

        /// <summary>
        /// Начать действие неуязвимости.
        /// </summary>
        void StartInvulnerability();
        
        /// <summary>
        /// Закончить действие неуязвимости.
        /// </summary>
        void BreakInvulnerability();

        /// <summary>
        /// Установка всех точек аватара.
        /// </summary>
        /// <param name="avatarTransformPoints">Всех точек аватара.</param>
        void SetAvatarTransformPoints(AvatarTransformPoints avatarTransformPoints);
        
        /// <summary>
        /// Устаовка типа камеры.
        /// </summary>
        /// <param name="cameraControllerType">Тип камеры.</param>
        void SetCameraControllerType(ECameraControllerType cameraControllerType);
        #endregion
    }
}
