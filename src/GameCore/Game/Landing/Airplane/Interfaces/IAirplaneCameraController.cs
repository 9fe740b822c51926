/*
 * Declares the airplane camera, both an ICameraController and an ILogic. It takes 2D aim input,
 * reads and sets its rotation as a Vector3, and is parented to a given Transform.
 */
using GameCore.Game.Landing.Airplane.Enums;
using MVC.Interfaces;
using UnityEngine;
using GameCore.Game.CameraControllerSwitcher.Interfaces;

namespace GameCore.Game.Landing.Airplane.Interfaces
{
    public interface IAirplaneCameraController : ICameraController, ILogic<EAirplaneCameraLogicUnit>
    {
        Vector3 GetRotation();
        void SetAimDirection(Vector2 direction);
        void SetRotation(Vector3 rotation);
        void SetCameraParent(Transform cameraParent);
    }
}
