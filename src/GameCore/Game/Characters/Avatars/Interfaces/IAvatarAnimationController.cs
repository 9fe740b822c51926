using GameCore.Game.Characters.Avatars.Enums;
using MVC.Interfaces;
using General.Interfaces;

namespace GameCore.Game.Characters.Avatars.Interfaces
{
    /// <summary>
    /// Контроллер анимаций аватара.
    /// </summary>
    public interface IAvatarAnimationController : ILogic<EAvatarAnimationLogicUnit>, IUpdatable
    {
        /// <summary>
        /// Обработка анимации смены оружия.
        /// </summary>
        void OnWeaponChange();

        /// <summary>
        /// Проиграть анимацию.
        /// </summary>
        /// <param name="animationType">Тип анимации.</param>
        void PlayAnimation(EAnimationType animationType);

        /// <summary>
        /// Установить состояние анимации.
        /// </summary>
        /// <param name="animationType">Тип анимации.</param>
        /// <param name="value">Состояние.</param>
        void SetAnimationState(EAnimationType animationType, bool value);

        /// <summary>
        /// Установить состояния обновления движений.
        /// </summary>
        /// <param name="state">Если true - выполнять обновление движений.</param>
        void SetMoveDirectionUpdateState(bool state);
    }
}
