using GameCore.Game.CameraShaker.Enums;
using MVC.Interfaces;

namespace GameCore.Game.CameraShaker.Interfaces
{
    /// <summary>
    /// Компонент, отвечающий за тряску экрана.
    /// </summary>
    public interface ICameraShaker : ILogic<ECameraShakerLogicUnit>
    {
        /// <summary>
        /// Запустить тряску экрана.
        /// </summary>
        /// <param name="duration">Продолжительность тряски.</param>
        void Shake(float duration);
    }
}
