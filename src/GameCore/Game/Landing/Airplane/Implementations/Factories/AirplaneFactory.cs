/*
 * Builds an airplane that is already flying. It loads and instantiates the airplane prefab, looks
 * up the start and finish spawn points by id, and binds a new controller to the
 * AirplaneControllerView on the instance. It then adds a camera view to the main camera and binds
 * a camera controller to it. Both bindings happen before Initialize, because Initialize
 * immediately sends events through the controller's binder. The controller is returned with the
 * camera controller attached.
 */
using System;
using General.AudioController.Interfaces;
using General.ResourceProviders.Interfaces;
using GameCore.Game.Landing.Airplane.Enums;
using GameCore.Game.Landing.Airplane.Interfaces;
using GameCore.Game.Landing.Airplane.Interfaces.Factories;
using GameCore.Game.Landing.Airplane.Views;
using GameCore.Game.SpawnPoints.Interfaces;
using MVC;
using UnityEngine;

namespace GameCore.Game.Landing.Airplane.Implementations.Factories
{
    public class AirplaneFactory : IAirplaneFactory
    {
        private const string AirplanePrefabPath = "Airplane";

        private readonly ISpawnPointProviderAirplane _spawnPointProviderAirplane;
        private readonly IResourceProvider _resourceProvider;
        private readonly IAudioController _audioController;

        public AirplaneFactory(ISpawnPointProviderAirplane spawnPointProviderAirplane,
            IResourceProvider resourceProvider,
            IAudioController audioController)
        {
            _spawnPointProviderAirplane = spawnPointProviderAirplane;
            _resourceProvider = resourceProvider;
            _audioController = audioController;
        }

        public IAirplaneController CreateAirplane(string startPointId, string finishPointId)
        {
            var prefab = _resourceProvider.LoadAsset<GameObject>(AirplanePrefabPath);
            // A missing prefab stops creation with an exception before anything is instantiated.
            if (prefab == null)
                throw new Exception($"Error. Airplane prefab at {AirplanePrefabPath} is null.");

            var airplaneGameObject = UnityEngine.Object.Instantiate(prefab);
            var startPoint = _spawnPointProviderAirplane.GetSpawnPointById(startPointId);
            var finishPoint = _spawnPointProviderAirplane.GetSpawnPointById(finishPointId);

            // The controller shares the factory's audio controller, and borrows a sound source
            // from it in Initialize.
            var airplane = new AirplaneController(_audioController);
            var view =
                airplaneGameObject.GetComponent<AirplaneControllerView>();
            airplane.Bind(view);

            var airplaneCameraController = new AirplaneCameraController();
            // Camera.main must exist. Each call adds one more AirplaneCameraView component to that
            // camera object.
            var airplaneCameraView = Camera.main.gameObject
                .AddComponent<AirplaneCameraView>();
            airplaneCameraController.Bind(airplaneCameraView);

            // Initialize sends the start and end positions to the view, which starts the flight
            // straight away.
            airplane.Initialize(startPoint, finishPoint);
            airplane.SetAirplaneCameraController(airplaneCameraController);

            return airplane;
        }
    }
}
