/*
 * Assembles a fully wired player from a spawned view object, in a local or a remote variant. Each
 * variant creates the bare player through the player factory and attaches the avatar and network
 * containers. It then initializes hitting, gives the player the default fist weapon before the
 * loadout, links statistics to network properties, and registers controllers with the Unity event
 * mediator, undoing that registration from the player's dispose event. The last step, Build, adds
 * the finished player to the shared characters storage, so the storage only receives it after
 * every container is in place. Remote players start hidden and without collision until a spawn
 * reveals them.
 */
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Characters.Player.HittingScreenDrawable.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Player.Interfaces.Builders;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using Network.Interfaces;
using General.UnityEventMediator;
using UnityEngine;

namespace GameCore.Game.Characters.Player.Controller.Builders
{
    public class PlayerBuilder : IPlayerBuilder
    {
        /// <summary>
        /// Weapon name handed to the weapon factory for the default weapon that both variants set
        /// before building the rest of the loadout.
        /// </summary>
        private const string DefaultWeaponName = "Fistattack";
        
        private readonly IPlayerFactory _playerFactory;
        private readonly IAvatarsContainerBuilder _avatarsContainerBuilder;
        private readonly IWeaponsContainerBuilder _weaponsContainerBuilder;
        private readonly IPlayerNetworkContainerBuilder _playerNetworkContainerBuilder;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IWeaponFactory _weaponFactory;
        private readonly IHittingScreenDrawable _hittingScreenDrawable;

        public PlayerBuilder(IPlayerFactory playerFactory,
            IAvatarsContainerBuilder avatarsContainerBuilder,
            IWeaponsContainerBuilder weaponsContainerBuilder, 
            IPlayerNetworkContainerBuilder playerNetworkContainerBuilder, 
            ICharactersStorage charactersStorage, 
            IUnityEventMediator unityEventMediator,
            IWeaponFactory weaponFactory,
            IHittingScreenDrawable hittingScreenDrawable)
        {
            _playerFactory = playerFactory;
            _avatarsContainerBuilder = avatarsContainerBuilder;
            _weaponsContainerBuilder = weaponsContainerBuilder;
            _playerNetworkContainerBuilder = playerNetworkContainerBuilder;
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _weaponFactory = weaponFactory;
            _hittingScreenDrawable = hittingScreenDrawable;
        }

        public IPlayer BuildLocalPlayer(string nickname, GameObject playerView)
        {
            IPlayer player = _playerFactory.CreatePlayer(nickname, isLocal: true);
            
            // Read from the view prefab and stored on the player before any container builder
            // runs.
            player.SetAvatarTransformPoints(playerView.GetComponent<AvatarTransformPoints>());
            // Example: the nickname "Hero" names the view object "Player_Hero_LOCAL".
            playerView.name = string.Format("Player_{0}_LOCAL", player.Model.Nickname);
            playerView.transform.SetAsFirstSibling();
            
            // The avatars container must be built before Initialize below, because
            // Player.AvatarHittingController reads the hitting controller from AvatarsContainer.
            _avatarsContainerBuilder.BuildLocalAvatarsContainer(player, playerView);
            _playerNetworkContainerBuilder.BuildNetworkWithPlayer(player, playerView);

            player.AvatarHittingController.Initialize();

            // Set as the default before BuildLocalPlayerWeapons adds the rest of the weapons.
            IWeapon fistAttackWeapon = _weaponFactory.CreateWeapon(DefaultWeaponName, player);
            player.WeaponsContainer.SetDefaultWeapon(fistAttackWeapon);
            
            _weaponsContainerBuilder.BuildLocalPlayerWeapons(player);

            // Runs after BuildNetworkWithPlayer, so the network container it reads from has
            // already been built.
            player.StatisticContainer.SetNetworkPlayerProperties(player.NetworkContainer.NetworkPlayerProperties);
            
            // Only the local player gets the screen overlay; the damage value is ignored, so every
            // hit draws the same flash.
            player.AvatarsContainer.AvatarHittingController.OnHit += (damage) => _hittingScreenDrawable.Hit();
            
            _unityEventMediator.Register(player.AvatarsContainer.AvatarAnimationController);
            _unityEventMediator.Register(player.AvatarsContainer.AvatarHittingController);
            // Player.Dispose raises OnDispose before disposing its containers, so these
            // controllers are still reachable when unregistered.
            player.OnDispose += () => {
                _unityEventMediator.UnRegister(player.AvatarsContainer.AvatarAnimationController);
                _unityEventMediator.UnRegister(player.AvatarsContainer.AvatarHittingController);
            };
            
            // Build stores the storage reference that Player.Destroy later needs, and adds the
            // player to it.
            return player.Build(_charactersStorage);
        }

        public IPlayer BuildRemotePlayer(string nickname, GameObject playerView)
        {
            IPlayer player = _playerFactory.CreatePlayer(nickname, isLocal: false);
            
            player.SetAvatarTransformPoints(playerView.GetComponent<AvatarTransformPoints>());
            // Remote names carry no LOCAL suffix, for example "Player_Hero".
            playerView.name = string.Format("Player_{0}", player.Model.Nickname);
            playerView.transform.SetAsFirstSibling();
   
            _avatarsContainerBuilder.BuildRemoteAvatarsContainer(player, playerView);
            _playerNetworkContainerBuilder.BuildNetworkWithPlayer(player, playerView);
            
            player.AvatarHittingController.Initialize();
            
            IWeapon fistAttackWeapon = _weaponFactory.CreateWeapon(DefaultWeaponName, player);
            player.WeaponsContainer.SetDefaultWeapon(fistAttackWeapon);

            _weaponsContainerBuilder.BuildRemotePlayerWeapons(player);
            
            player.StatisticContainer.SetNetworkPlayerProperties(player.NetworkContainer.NetworkPlayerProperties);
            
            // Remote players start with hidden weapons, an invisible avatar and no collision; the
            // spawner's reveal of non-local players turns these back on whenever a spawn happens.
            player.WeaponsContainer.SetWeaponsVisibleState(false);
            player.AvatarsContainer.AvatarController.SetVisible(false);
            player.AvatarsContainer.AvatarController.SetCollisionState(false);
            
            // Remote players are marked third person; the local variant leaves
            // CameraControllerType at its default value.
            player.SetCameraControllerType(CameraControllerSwitcher.Enums.ECameraControllerType.ThirdPerson);
            // Only the animation controller is registered for remote players, while the local
            // variant also registers the hitting controller.
            _unityEventMediator.Register(player.AvatarsContainer.AvatarAnimationController);
            player.OnDispose += () => {
                _unityEventMediator.UnRegister(player.AvatarsContainer.AvatarAnimationController);
            };

            return player.Build(_charactersStorage);
        }
        
        public void BuildRemotePlayerNotReturn(string nickname, GameObject playerView)
        {
            // Same build with the result discarded; the player still reaches the characters
            // storage through Build.
            BuildRemotePlayer(nickname, playerView);
        }
    }
}
