using System;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.TargetLock.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Interfaces
{
    /// <summary>
    /// Контроллер аватара.
    /// </summary>
    public interface IAvatarController : ILogic<EAvatarLogicUnit>, IHaveLockTarget, IDisposable
    { 
        /// <summary>
        /// Установка вращения аватара.
        /// </summary>
        /// <param name="rotation">Вращение аватара.</param>
        void SetRotation(Vector3 rotation);
        
        /// <summary>
        /// Установить состояния коллизии.
        /// </summary>
        /// <param name="collisionState">Состояния коллизии.</param>
        void SetCollisionState(bool collisionState);
        
        /// <summary>
        /// Установить колбэк уничтожения.
        /// </summary>
        /// <param name="destroyCallback">Колбэк уничтожения.</param>
        void SetDestroyCallback(Action destroyCallback);

        /// <summary>
        /// Установить видимость аватара.
        /// </summary>
        /// <param name="state">Состояния видимости.</param>
        void SetVisible(bool state);
        
        /// <summary>
        /// Мигание при перезаходе.
        /// </summary>
        void SetFlashing(float flashingTime);
        
        /// <summary>
        /// Установить состояние обновлений вида аватара.
        /// </summary>
        /// <param name="state">Если true - выполнять обновление.</param>
        void SetMoveUpdateState(bool state);

        /// <summary>
        /// Установить корректировочное значение для направления движения.
        /// </summary>
        /// <param name="value">Значение угла корректировки.</param>
        void SetDirectionCalibrationValue(float value);

        /// <summary>
        /// Устанавливает состояние аудио источника шагов.
        /// </summary>
        /// <param name="state">Состояние.</param>
        void SetWalkAudioState(bool state);
        
        /// <summary>
        /// Попытка прыгнуть.
        /// </summary>
        /// <param name="onJumped">Колбэк прыжка.</param>
        void Jump(Action onJumped);
        
        /// <summary>
        /// Отправить данные о направления движения.
        /// </summary>
        /// <param name="direction">Направлением движения.</param>
        void InputMoveAxis(Vector2 direction);
        
        /// <summary>
        /// Отправить данные о направлении прицела.
        /// </summary>
        /// <param name="direction">Направление прицела.</param>
        void InputAimAxis(Vector2 direction);
    }
}
