/*
 * Fills a player's avatars container with hitting, avatar and animation controllers made by the
 * views factory, in a local and a remote variant. The two variants differ in which avatar
 * controller the factory creates. They also differ in whether the hitting controller takes damage,
 * which is switched on only for the local player. The local build also sets the main camera's far
 * clip plane from config.
 */
using GameCore.Game.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Containers.Builders {
  public class AvatarsContainerBuilder : IAvatarsContainerBuilder {
    private readonly Player.Interfaces.Factories.IPlayerViewsFactory _playerViewsFactory;
    private readonly IConfigsProvider _configsProvider;

    public AvatarsContainerBuilder(Player.Interfaces.Factories.IPlayerViewsFactory playerViewsFactory, IConfigsProvider configsProvider) {
      _playerViewsFactory = playerViewsFactory;
      _configsProvider = configsProvider;
    }

    public void BuildLocalAvatarsContainer(IPlayer owner, GameObject ownerView) {
      owner.AvatarsContainer.SetHittingController(_playerViewsFactory.CreateHittingController(owner, ownerView));
      owner.AvatarsContainer.SetAvatarController(_playerViewsFactory.CreateLocalAvatarController(owner.Model, ownerView));
      owner.AvatarsContainer.SetAvatarAnimationController(_playerViewsFactory.CreateAnimationController(owner, ownerView));
      // Must come after SetAvatarController, because it calls through the property set just
      // before. It hands the owner's Destroy method to the avatar controller as its destroy
      // callback.
      owner.AvatarsContainer.AvatarController.SetDestroyCallback(owner.Destroy);
      owner.AvatarsContainer.AvatarHittingController.SetActiveTakeDamage(true);
      // Camera.main is the first enabled camera tagged MainCamera. Remote builds leave the camera
      // alone.
      Camera.main.farClipPlane = _configsProvider.GetFloatValue(EConfigProperty.CameraGameFar);
    }

    public void BuildRemoteAvatarsContainer(IPlayer owner, GameObject ownerView) {
      owner.AvatarsContainer.SetHittingController(_playerViewsFactory.CreateHittingController(owner, ownerView));
      owner.AvatarsContainer.SetAvatarController(_playerViewsFactory.CreateRemoteAvatarController(owner.Model, ownerView));
      owner.AvatarsContainer.SetAvatarAnimationController(_playerViewsFactory.CreateAnimationController(owner, ownerView));
      owner.AvatarsContainer.AvatarController.SetDestroyCallback(owner.Destroy);
      owner.AvatarsContainer.AvatarHittingController.SetActiveTakeDamage(false);
    }
  }
}
