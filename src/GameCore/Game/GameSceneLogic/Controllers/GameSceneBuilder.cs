/*
 * Resolves the HUD, input, round, scene logic, character storage and window state machine from the
 * container, then attaches one teardown handler to the scene logic's exit event. On exit, that
 * handler closes the windows, moves the camera off the local player, disposes the round
 * controller, hides the HUD root and unlocks the cursor, in that order. All instances are resolved
 * when Build runs, so the handler uses the instances it captured at that time.
 */
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.GameSceneLogic.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Interfaces;
using General.WindowFSM.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;
using Zenject;

namespace GameCore.Game.GameSceneLogic.Controllers
{
	public class GameSceneBuilder : IGameSceneBuilder
	{
		private readonly DiContainer _container;

		public GameSceneBuilder(DiContainer container)
		{
			_container = container;
		}
	
		public void Build()
		{
			IHudController hudController = _container.Resolve<IHudController>();
			IInputController inputController = _container.Resolve<IInputController>();
			IGameRoundController gameRoundController = _container.Resolve<IGameRoundController>();
			IGameSceneLogic gameSceneLogic = _container.Resolve<IGameSceneLogic>();
			ICharactersStorage playersStorage = _container.Resolve<ICharactersStorage>();
			IWindowFSM<EGameWindowType> windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();

			gameSceneLogic.OnExit += () =>
			{
				windowFsm.Advance(EGameWindowType.NothingWindow);
				ResetPlayerCamera(playersStorage.GetLocalCharacter() as IPlayer);
				gameRoundController.Dispose();
				hudController.DeactivateHudRoot();
				inputController.SetCursorLockState(false);
			};
		}

		/// <summary>
		/// Does nothing unless the local character is an IPlayer. Otherwise it switches off the
		/// camera controllers, detaches the camera from the avatar, and places Camera.main at the
		/// position and rotation of a random airplane spawn point.
		/// </summary>
		private void ResetPlayerCamera(IPlayer player)
		{
			if (player != null)
			{
				var cameraControllerSwitcher = _container.Resolve<CameraControllerSwitcher.Interfaces.ICameraControllerSwitcher>();
				var spawnPointProviderWalkingCamera = _container.Resolve<GameCore.Game.SpawnPoints.Interfaces.ISpawnPointProviderWalkingCamera>();

				cameraControllerSwitcher.SetCameraController(CameraControllerSwitcher.Enums.ECameraControllerType.None);

				player.AvatarsContainer.AvatarCameraController.SetCameraParent(null);

				var targetCameraSpawnPoint = spawnPointProviderWalkingCamera.GetRandomAirplaneSpawnPoint();
				Camera.main.transform.position = targetCameraSpawnPoint.Position;
				Camera.main.transform.rotation = targetCameraSpawnPoint.Rotation;
			}
		}
	}
}
