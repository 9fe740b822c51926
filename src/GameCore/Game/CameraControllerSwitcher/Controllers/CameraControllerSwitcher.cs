/*
 * Keeps one camera controller per ECameraControllerType and lets exactly one of them run late
 * updates at a time. After a switch it records CurrentType and raises OnChangeCamera so listeners
 * can reconfigure. Controllers must be added before the first switch. Dispose drops both listeners
 * and registrations.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Player.Interfaces.Factories;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
namespace GameCore.Game.CameraControllerSwitcher.Controllers
{
    public class CameraControllerSwitcher : ICameraControllerSwitcher
    {
        public event Action<ECameraControllerType> OnChangeCamera;
        public ECameraControllerType CurrentType { get; private set; }

        private readonly IPlayerViewsFactory _playerViewsFactory;

        private readonly IDictionary<ECameraControllerType, ICameraController> _cameraControllers;

        public CameraControllerSwitcher(IPlayerViewsFactory playerViewsFactory)
        { 
            _playerViewsFactory = playerViewsFactory;

            _cameraControllers = new Dictionary<ECameraControllerType, ICameraController>();
        }

        /// <summary>
        /// Each type may be registered once; a second Add for the same type throws.
        /// </summary>
        public void Add(ECameraControllerType controllerType, ICameraController avatarCameraController)
        {
            if (_cameraControllers.ContainsKey(controllerType))
                throw new Exception("Error. This AvatarCameraController is already exists");
            
            _cameraControllers.Add(controllerType, avatarCameraController);
        }

        /// <summary>
        /// Throws when nothing is registered. Switching to a type that was never added still
        /// disables every registered controller, updates CurrentType and raises the event.
        /// </summary>
        public void SetCameraController(ECameraControllerType cameraControllerType)
        {
            if (_cameraControllers.Count == 0) throw new Exception("Error. No added AvatarCameraController in _cameraControllers");
            
            // This method turn off all cameras and leave only one
            foreach (var avatarCameraController in _cameraControllers)
            {
                avatarCameraController.Value.SetLateUpdateState(avatarCameraController.Key == cameraControllerType);
            }

            CurrentType = cameraControllerType;
            
            OnChangeCamera?.Invoke(cameraControllerType);
        }

        public void Dispose()
        {
            OnChangeCamera = null;
            _cameraControllers.Clear();
        }
    }
}
