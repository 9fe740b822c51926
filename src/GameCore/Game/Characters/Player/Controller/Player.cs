/*
 * Holds one player's state and forwards behavior to its containers. The model carries hp, position
 * and move speed; the network, avatars and weapons containers carry the rest, and most properties
 * read straight through to them. Build must run before Destroy because it stores the characters
 * storage that Destroy removes the player from. Die, Spawn and the invulnerability methods switch
 * visibility, collision, animation and flashing together, and Dispose raises OnDispose before
 * tearing the containers down.
 */
using System;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Containers;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.CameraControllerSwitcher.Enums;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Player.Controller
{ 
    public class Player : IPlayer
    {
        /// <summary>
        /// Move speed factor change applied when aiming starts and undone when it stops.
        /// </summary>
        private const float SlowSpeedDelta = 0.3f;
        /// <summary>
        /// Seconds of invulnerability and flashing granted by StartInvulnerability.
        /// </summary>
        private const float InvulnerabilityTime = 3f;
        
        /// <summary>
        /// Id and NetworkdId both come from the network container, so they are always equal.
        /// </summary>
        public int Id => NetworkContainer.NetworkdId;
        public int NetworkdId => NetworkContainer.NetworkdId;
        public string Nickname => Model.Nickname;
        public IAvatarHittingController AvatarHittingController => AvatarsContainer.AvatarHittingController;
        public AvatarTransformPoints AvatarTransformPoints { get; private set; }
        public INetworkContainer NetworkContainer { get; }
        public IAvatarsContainer AvatarsContainer { get; }
        public IWeaponsContainer WeaponsContainer { get; }
        public ECameraControllerType CameraControllerType { get; private set; }
        public IAvatarAnimationController AvatarAnimationController => AvatarsContainer.AvatarAnimationController;
        
        public bool IsLocal { get; }
        public bool IsBot => false;
        /// <summary>
        /// Die sets hp to 0, which makes this false; Spawn itself leaves hp unchanged, and
        /// PlayerSpawnerBehavior restores it.
        /// </summary>
        public bool IsLive => Model.Hp > 0;
        public bool IsInvulnerability => AvatarHittingController.IsInvulnerability;
        
        public Vector3 Position => Model.Position;
        public ICharacterModel Model { get; }
        public IStatisticContainer StatisticContainer { get; }
        public IInventory  Inventory { get; }

        private ICharactersStorage _charactersStorage;
        
        public Player(
            bool isLocal,
            ICharacterModel model,
            INetworkContainer networkContainer,
            IAvatarsContainer avatarsContainer,
            IWeaponsContainer weaponsContainer,
            IInventory  inventory)
        {
            Model = model;
            IsLocal = isLocal;
            StatisticContainer = new StatisticContainer();
            NetworkContainer = networkContainer;
            AvatarsContainer = avatarsContainer;
            WeaponsContainer = weaponsContainer;
            Inventory = inventory;
            
            // The weapons container gets this player as its owner before the aim event is hooked.
            WeaponsContainer.SetOwner(this);
            WeaponsContainer.OnChangeAimState += OnChangeAimState;
        }

        public event Action OnDie;
        public event Action OnSpawn;
        public event Action OnDispose;

        public IPlayer Build(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
            _charactersStorage.AddCharacter(this);
            return this;
        }

        public void SetAvatarTransformPoints(AvatarTransformPoints avatarTransformPoints)
        {
            AvatarTransformPoints = avatarTransformPoints;
        }

        public void SetCameraControllerType(ECameraControllerType cameraControllerType)
        {
            CameraControllerType = cameraControllerType;
        }

        public void StartInvulnerability()
        {
            AvatarsContainer.AvatarHittingController.SetInvulnerability(InvulnerabilityTime);
            AvatarsContainer.AvatarController.SetFlashing(InvulnerabilityTime);
        }
        
        public void BreakInvulnerability()
        {
            // A zero time ends invulnerability and flashing at once.
            AvatarsContainer.AvatarHittingController.SetInvulnerability(0f);
            AvatarsContainer.AvatarController.SetFlashing(0f);
        }

        private void OnChangeAimState(bool state)
        {
            // Example: a factor of 1.0 drops to 0.7 when aiming starts and returns to 1.0 when it
            // stops; the change is relative, so it only balances if start and stop events
            // alternate.
            float newSpeed = state ? -SlowSpeedDelta : SlowSpeedDelta;
            Model.SetMoveSpeedFactor(Model.MoveSpeedFactor + newSpeed);
        }
        
        public void Die()
        {
            // Hp goes to 0 before OnDie fires, so listeners already see IsLive as false.
            Model.SetHp(0);
            AvatarsContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, true);
            AvatarsContainer.AvatarController.SetCollisionState(false);
            WeaponsContainer.SetWeaponsVisibleState(false);
            OnDie?.Invoke();
        }

        public void Spawn()
        {
            // Only the local player's camera field of view is reset.
            if (IsLocal)
            {
                AvatarsContainer.AvatarCameraController.SetFovState(ECameraFovState.Normal);
            }
            
            // Clears the die animation state that Die set.
            AvatarsContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, false);
            AvatarsContainer.AvatarController.SetCollisionState(true);
            AvatarsContainer.AvatarController.SetVisible(true);
            WeaponsContainer.SetWeaponsVisibleState(true);
            OnSpawn?.Invoke();
        }
        
        public void Destroy()
        {
            Dispose();
            // Uses the storage saved by Build; without a prior Build it is null here.
            _charactersStorage.RemoveCharacter(this);
        }

        public void Dispose()
        {
            // Raised first so handlers, such as the builder's unregistering, still see live
            // controllers.
            OnDispose?.Invoke();

            // Clearing the events drops all subscribers, so a second Dispose raises nothing.
            OnDie = null;
            OnSpawn = null;
            OnDispose = null;
            
            Model.Dispose();
            StatisticContainer.Dispose();
            WeaponsContainer.Dispose();
            // The model sync may be absent, hence the null check.
            NetworkContainer.NetworkModelSync?.Dispose();
            AvatarsContainer.AvatarHittingController.Dispose();
            AvatarsContainer.AvatarController.Dispose();
            Inventory.Dispose();
        }
    }
}
