using GameCore.Game.CameraControllerSwitcher.Enums;

namespace GameCore.Game.CameraControllerSwitcher.Interfaces
{
    /// <summary>
    /// Common part of every camera controller that ICameraControllerSwitcher.Add accepts. The
    /// switcher holds controllers only through this interface, so these two members are all it can
    /// reach on a registered controller. IAvatarCameraController extends it, which lets an avatar
    /// camera be registered under its camera type.
    /// </summary>
    public interface ICameraController
    {
        /// <summary>
        /// Установка состояния LateUpdate-метода контроллера камеры.
        /// </summary>
        /// <param name="state">Если true - включить.</param>
        void SetLateUpdateState(bool state);

        /// <summary>
        /// Установка ближней дистанции камеры.
        /// </summary>
        /// <param name="nearCamera">Новое значение ближней дистанции камеры.</param>
        void SetNearCamera(float nearCamera);
    }
    
    /// <summary>
    /// Переключатель камер.
    /// </summary>
    public interface ICameraControllerSwitcher : System.IDisposable
    {
        /// <summary>
        /// Событие при изменении камеры.
        /// </summary>
        event System.Action<ECameraControllerType> OnChangeCamera;

        /// <summary>
        /// Текущий тип камеры.
        /// </summary>
        ECameraControllerType CurrentType { get; }

        /// <summary>
        /// Добавление контроллера камеры для переключения.
        /// </summary>
        /// <param name="controllerType">Тип контроллера.</param>
        /// <param name="avatarCameraController">Контроллер камеры.</param>
        void Add(ECameraControllerType controllerType, ICameraController avatarCameraController);
        
        /// <summary>
        /// Установка контроллера камеры.
        /// </summary>
        /// <param name="cameraControllerType">Тип контроллера, который необходимо установить.</param>
        void SetCameraController(ECameraControllerType cameraControllerType);
    }
}
