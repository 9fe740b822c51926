/*
 * Creates player view objects and builds the avatar-side controllers that live on them. Each
 * controller method adds a MonoBehaviour view component to the given player view object,
 * constructs the matching controller, binds the two and returns the controller, so views and
 * controllers come in pairs. View objects themselves come either from the network object creator
 * or from a local Resources load, both using the same prefab path. The lock target controller
 * needs the avatar and camera controllers already present in the player's avatars container.
 */
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.Characters.Avatars.Controllers;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Player.Interfaces.Factories;
using GameCore.Game.TargetLock.Controllers;
using GameCore.Game.TargetLock.Enums;
using GameCore.Game.TargetLock.Interfaces;
using GameCore.Game.TargetLock.Views;
using General.AudioController.Interfaces;
using Network.Interfaces;
using MVC;
using UnityEngine;

namespace GameCore.Game.Characters.Player.Controller.Factories
{
    public class PlayerViewsFactory : IPlayerViewsFactory
    {
        /// <summary>
        /// Resource path prefix joined with the skin name; for example, skin "Knight" gives
        /// "Characters/Players/Knight".
        /// </summary>
        private const string PathPlayerPrebs = "Characters/Players/";

        private readonly INetworkObjectCreator _networkObjectCreator;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IAudioController _audioController;

        public PlayerViewsFactory(
            INetworkObjectCreator networkObjectCreator, 
            ICharactersStorage charactersStorage, 
            IAudioController audioController
        )
        {
            _networkObjectCreator = networkObjectCreator;
            _charactersStorage = charactersStorage;
            _audioController = audioController;
        }
        
        public GameObject CreateLocalViewNetwork(string skinName)
        {
            // Instantiated through the network object creator at Vector3.forward with no rotation,
            // using the same path as the local load below.
            return _networkObjectCreator.Instantiate(PathPlayerPrebs + skinName, Vector3.forward, Quaternion.identity);
        }
        
        public GameObject CreateLocalViewGameObject(string skinName)
        {
            // Resources.Load returns null when nothing exists at the path, and Unity's
            // Object.Instantiate then throws, so the skin name must match a prefab under this
            // folder.
            GameObject prefab = Resources.Load<GameObject>(PathPlayerPrebs + skinName);
            return Object.Instantiate(prefab, Vector3.forward, Quaternion.identity);
        }

        public IAvatarController CreateLocalAvatarController(ICharacterModel model, GameObject playerView)
        {
            // The third argument is true here and false in the remote variant; that flag and the
            // view component type are the only differences between the two methods.
            AvatarController avatarController = new AvatarController(model, _audioController, true);
            AvatarControllerLocalView avatarControllerView = playerView.AddComponent<AvatarControllerLocalView>();

            avatarController.Bind(avatarControllerView);
            
            return avatarController;
        }

        public IAvatarController CreateRemoteAvatarController(ICharacterModel model, GameObject playerView)
        {
            AvatarController avatarController = new AvatarController(model, _audioController, false);
            AvatarControllerRemoteView avatarControllerView = playerView.AddComponent<AvatarControllerRemoteView>();

            avatarController.Bind(avatarControllerView);
            
            return avatarController;
        }
        
        public IAvatarCameraController CreateAvatarFirstPersonCameraController(AvatarTransformPoints transformPoints, GameObject playerView)
        {
            // The component is added first and then looked up with GetComponent, which returns the
            // first FirstPersonCameraView on the object.
            playerView.AddComponent<FirstPersonCameraView>();
            AvatarCameraController avatarController = new AvatarCameraController();
            FirstPersonCameraView  cameraView = playerView.GetComponent<FirstPersonCameraView>();

            // Parents the camera view's transform to the avatar's camera point and zeroes its
            // local offset so it sits exactly on that point.
            cameraView.transform.SetParent(transformPoints.CameraParentTransform);
            cameraView.transform.localPosition = Vector3.zero;
            
            avatarController.Bind(cameraView);

            return avatarController;
        }   
        
        public IAvatarCameraController CreateAvatarThirdPersonCameraController(AvatarTransformPoints transformPoints, GameObject playerView)
        {
            // Same steps as the first person variant, using ThirdPersonCameraView.
            playerView.AddComponent<ThirdPersonCameraView>();
            AvatarCameraController avatarController = new AvatarCameraController();
            ThirdPersonCameraView  cameraView = playerView.GetComponent<ThirdPersonCameraView>();

            cameraView.transform.SetParent(transformPoints.CameraParentTransform);
            cameraView.transform.localPosition = Vector3.zero;
            
            avatarController.Bind(cameraView);

            return avatarController;
        }

        public IAvatarAnimationController CreateAnimationController(IPlayer player, GameObject playerView)
        {
            // The animation controller works from the player's model only, while the hitting
            // controller below takes the whole player.
            AvatarAnimationController avatarAnimationController = new AvatarAnimationController(player.Model);
            AvatarAnimationView avatarAnimationView = playerView.AddComponent<AvatarAnimationView>();
            
            avatarAnimationController.Bind(avatarAnimationView);
            return avatarAnimationController;
        }
        
        public IAvatarHittingController CreateHittingController(IPlayer player, GameObject playerView)
        {
            AvatarHittingController avatarHittingController = new AvatarHittingController(player);
            HittingControllerView hittingControllerView = playerView.AddComponent<HittingControllerView>();
            
            avatarHittingController.Bind(hittingControllerView);
            return avatarHittingController;
        }
        
        public ILockTargetController CreateLockTargetController(IPlayer player, GameObject playerView)
        {
            // AvatarController and AvatarCameraController must already be set in the avatars
            // container; both are passed as the lock target receivers, together with the
            // characters storage.
            LockTargetController lockTargetController = new LockTargetController(
                player,
                new IHaveLockTarget[] { player.AvatarsContainer.AvatarController, player.AvatarsContainer.AvatarCameraController },
                _charactersStorage);
            
            LockTargetView lockTargetView = playerView.AddComponent<LockTargetView>();
            
            lockTargetController.Bind(lockTargetView);
            
            return lockTargetController;
        }
    }
}
