using GameCore.Game.Characters.Decals.Enums;
using MVC.Interfaces;
using General.Interfaces;
using System;

namespace GameCore.Game.Characters.Decals.Interfaces
{  
    /// <summary>
    /// Контроллер декали.
    /// </summary>
    public interface IDecalController : ILogic<EDecalLogicUnit>, IUpdatable, IDisposable
    {
        /// <summary>
        /// Установка состояния видимости.
        /// </summary>
        /// <param name="state">Если true - установить видимость.</param>
        void SetVisible(bool state);

        /// <summary>
        /// Установка видимости ника.
        /// </summary>
        /// <param name="isVisible">Видимость ника.</param>
        void SetVisibleNickname(bool isVisible);

        /// <summary>
        /// Установка видимости здоровья.
        /// </summary>
        /// <param name="isVisible">Видимость здоровья.</param>
        void SetVisibleHp(bool isVisible);

        /// <summary>
        /// Установка максимальной дистанции прорисовывания декали.
        /// </summary>
        /// <param name="distance">Дистанция.</param>
        void SetMaxDistanceForDraw(float distance);
    }
}
