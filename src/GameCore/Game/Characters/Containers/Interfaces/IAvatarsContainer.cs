using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Landing.Parachute.Interfaces;

namespace GameCore.Game.Characters.Containers.Interfaces
{
    /// <summary>
    /// Контейнер системы аватара для связи системы игрока и аватара.
    /// </summary>
    public interface IAvatarsContainer
    {
        /// <summary>
        /// Контроллер аватара.
        /// </summary>
        IAvatarController AvatarController { get; }
        
        /// <summary>
        /// Контроллер камеры аватара.
        /// </summary>
        IAvatarCameraController AvatarCameraController { get; }
        
        /// <summary>
        /// Контроллер анимаций аватара.
        /// </summary>
        IAvatarAnimationController AvatarAnimationController { get; }
        
        /// <summary>
        /// Конотроллер попадания аватара.
        /// </summary>
        IAvatarHittingController AvatarHittingController { get; }

        /// <summary>
        /// Контроллер параплана аватара.
        /// </summary>
        IParachuteController ParachuteController { get; }

        /// <summary>
        /// Установка контроллера аватара.
        /// </summary>
        /// <param name="avatarController">Контроллер аватара.</param>
        void SetAvatarController(IAvatarController avatarController);
        
        /// <summary>
        /// Установка контроллера камеры аватара.
        /// </summary>
        /// <param name="avatarCameraController">Контроллер камеры аватара.</param>
        void SetAvatarCameraController(IAvatarCameraController avatarCameraController);
        
        /// <summary>
        /// Установка контроллера анимаций аватара.
        /// </summary>
        /// <param name="avatarAnimationController">Контроллер анимаций аватара.</param>
        void SetAvatarAnimationController(IAvatarAnimationController avatarAnimationController);
        
        /// <summary>
        /// Установка контроллера попадания аватара.
        /// </summary>
        /// <param name="avatarHittingController">Контроллер попадания аватара.</param>
        void SetHittingController(IAvatarHittingController avatarHittingController);

        /// <summary>
        /// Установка контроллера параплана аватара.
        /// </summary>
        /// <param name="parachuteController">Контроллер параплана аватара.</param>
        void SetParachuteController(IParachuteController parachuteController);
    }
}
