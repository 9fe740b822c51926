using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.TargetLock.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Interfaces
{
    /// <summary>
    /// Контроллер состояния камеры вида Avatar.
    /// </summary>
    public interface IAvatarCameraController : ICameraController, ILogic<ECameraLogicUnit>, IHaveLockTarget
    {
        /// <summary>
        /// Получить смещения позиции камеры.
        /// </summary>
        /// <returns>Смещения позиции камеры.</returns>
        Vector3 GetCameraOffsets();
        
        /// <summary>
        /// Получить вращение камеры.
        /// </summary>
        /// <returns>Вращение камеры.</returns>
        Vector3 GetRotation();

        /// <summary>
        /// Установить направления прицела.
        /// </summary>
        /// <param name="direction">Направление прицела.</param>
        void SetAimDirection(Vector2 direction);
        
        /// <summary>
        /// Установить вращение камеры.
        /// </summary>
        /// <param name="rotation">Вращение камеры.</param>
        void SetRotation(Vector3 rotation);
        
        /// <summary>
        /// Установить трансформ родителя камеры.
        /// </summary>
        /// <param name="cameraParent">Трансформ родителя камеры.</param>
        void SetCameraParent(Transform cameraParent);
        
        /// <summary>
        /// Установить смещения позиции камеры.
        /// </summary>
        /// <param name="offsets">Смещения позиции камеры.</param>
        void SetCameraOffsets(Vector3 offsets);
        
        /// <summary>
        /// Установить состояния камеры.
        /// </summary>
        /// <param name="fovState">Режим состояния камеры.</param>
        void SetFovState(ECameraFovState fovState);

        /// <summary>
        /// Толчок камеры вверх;
        /// </summary>
        void ShotUp();

        /// <summary>
        /// Sets the clamp for the camera angle as a Vector2. The parameter is named for the
        /// airdrop, so callers pass the airdrop clamp here. ECameraLogicUnit.SetCameraAngleClamp is
        /// the matching logic unit.
        /// </summary>
        void SetCameraAngleClamp(Vector2 cameraAirdropAngleClamp);
    }
}
