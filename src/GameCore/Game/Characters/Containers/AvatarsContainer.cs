/*
 * Holds one character's avatar, camera, animation, hitting and parachute controllers, filled in
 * piece by piece through setters. Each property is null until its setter runs. A later call
 * replaces the earlier controller and does nothing to the old one.
 */
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Landing.Parachute.Interfaces;

namespace GameCore.Game.Characters.Containers {
  public class AvatarsContainer : IAvatarsContainer {
    public IAvatarController AvatarController { get; private set; }
    public IAvatarCameraController AvatarCameraController { get; private set; }
    public IAvatarAnimationController AvatarAnimationController { get; private set; }
    public IAvatarHittingController AvatarHittingController { get; private set; }
    public IParachuteController ParachuteController { get; private set; }

    public void SetAvatarController(IAvatarController avatarController) {
      AvatarController = avatarController;
    }

    public void SetAvatarCameraController(IAvatarCameraController avatarCameraController) {
      AvatarCameraController = avatarCameraController;
    }

    public void SetAvatarAnimationController(IAvatarAnimationController avatarAnimationController) {
      AvatarAnimationController = avatarAnimationController;
    }

    /// <summary>
    /// The setter name leaves out the Avatar prefix that the property keeps.
    /// </summary>
    public void SetHittingController(IAvatarHittingController avatarHittingController) {
      AvatarHittingController = avatarHittingController;
    }

    public void SetParachuteController(IParachuteController parachuteController) {
      ParachuteController = parachuteController;
    }
  }
}
