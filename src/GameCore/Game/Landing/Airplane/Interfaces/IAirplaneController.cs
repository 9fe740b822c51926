/*
 * Declares the airplane, initialized with a start and a destination SpawnPointInfo. It exposes
 * position, direction, a camera parent Transform and the camera controller given through
 * SetAirplaneCameraController. It raises OnJumpArea with a bool and returns a jump point as a
 * SpawnPointInfo.
 */
using GameCore.Game.Landing.Airplane.Enums;
using MVC.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Game.Landing.Airplane.Interfaces
{
    public interface IAirplaneController : ILogic<EAirplaneControllerLogicUnit>
    {
        event Action<bool> OnJumpArea;

        Vector3 Position { get; }
        Vector3 Direction { get; }
        IAirplaneCameraController AirplaneCameraController { get; }
        Transform CameraTransformParent { get; }

        void Initialize(SpawnPointInfo spawnPoint, SpawnPointInfo destinationPoint);
        void SetAirplaneCameraController(IAirplaneCameraController airplaneCameraController);
        SpawnPointInfo GetJumpPoint();
    }
}
