/*
 * Runs the intro sequence for the local player. Build stores the player and their real spawn
 * point, then locks input and hides the HUD. It makes the avatar invisible and non-colliding,
 * hides the weapons, and plays a walking camera from a random airplane spawn point. When the
 * camera finishes, its callback spawns the player with a fade. The fade's completion callback
 * stops the camera and unlocks input. It then restores the HUD, builds the camera switcher,
 * selects first-person view and builds local input, in that order.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using Scripts.GameCore.Game.CameraControllerSwitcher.Interfaces.Builders;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.WalkingCamera.Interfaces;

namespace GameCore.Game.EntitiesBuilders.Builders
{
	public class WalkingCameraBuilder : IWalkingCameraBuilder
	{
		private readonly ICameraControllerSwitcherBuilder _cameraSwitcherBuilder;
		private readonly ISpawnPointProviderWalkingCamera _spawnProviderWalking;
		private readonly ICameraControllerSwitcher _cameraSwitcher;
		private readonly IPlayerSpawnerBehavior _playerSpawner;
		private readonly IInputController _inputController;
		private readonly IWalkingCamera _walkingCamera;
		private readonly IInputBuilder _inputBuilder;
		private readonly IHudController _hudController;
		
		/// <summary>
		/// These fields carry state from Build into WalkingCameraEnd, which runs later as a
		/// callback. A second Build before the first sequence ends overwrites them.
		/// </summary>
		private IPlayer _player;
		private SpawnPointInfo _playerSpawnPoint;
		
		public WalkingCameraBuilder(ISpawnPointProviderWalkingCamera spawnPointProviderWalking,
			IInputController inputController, ICameraControllerSwitcherBuilder cameraControllerSwitcherBuilder,
			ICameraControllerSwitcher cameraControllerSwitcher, IPlayerSpawnerBehavior playerSpawner,
			IWalkingCamera walkingCamera, IInputBuilder inputBuilder, IHudController hudController)
		{
			_walkingCamera = walkingCamera;
			_inputBuilder = inputBuilder;
			_cameraSwitcher = cameraControllerSwitcher;
			_cameraSwitcherBuilder = cameraControllerSwitcherBuilder;
			_spawnProviderWalking = spawnPointProviderWalking;
			_inputController = inputController;
			_hudController = hudController;
			_playerSpawner = playerSpawner;
		}

		public void Build(IPlayer player, SpawnPointInfo playerSpawnPoint)
		{
			_player = player;
			_playerSpawnPoint = playerSpawnPoint;
			WalkingCameraBegin();
		}

		private void WalkingCameraBegin()
		{
			_inputController.SetInputLockState(true);
			
			_hudController.DeactivateHudRoot();
			// Both visibility and collision are turned off so the player's body neither shows nor
			// blocks anything during the walk.
			_player.AvatarsContainer.AvatarController.SetVisible(false);
			_player.AvatarsContainer.AvatarController.SetCollisionState(false);
			_player.WeaponsContainer.SetWeaponsVisibleState(false);
			
			// The camera's start point comes from its own provider and is separate from the
			// player's spawn point stored in Build.
			var spawnPoint = _spawnProviderWalking.GetRandomAirplaneSpawnPoint();
			// WalkingCameraEnd is passed as the completion callback, so the rest of the setup
			// waits for the walk to finish.
			_walkingCamera.Play(spawnPoint, WalkingCameraEnd);
		}
		
		private void WalkingCameraEnd()
		{
			// The rest of the setup runs in the fade's completion callback, so input and the HUD
			// stay locked until the player has been placed.
			_playerSpawner.SpawnPlayerWithFade(_player, _playerSpawnPoint, false, () =>
			{
				_walkingCamera.Stop();
				_inputController.SetInputLockState(false);
				
				_hudController.ActivateHudRoot();
				// The camera switcher is built only after spawning and before the controller is
				// chosen, so SetCameraController acts on a switcher that exists for this player.
				_cameraSwitcherBuilder.BuildCameraControllerSwitcher(_player, _player.AvatarTransformPoints.gameObject);
				_cameraSwitcher.SetCameraController(ECameraControllerType.FirstPerson);
				// Local input is built last, after the camera setup.
				_inputBuilder.BuildLocalPlayerInput(_player);
			});
		}
	}
}
