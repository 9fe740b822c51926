/*
 * A bot character that bundles its model, controllers, weapons, AI, inventory and statistics, and
 * turns lifecycle calls into avatar and animation commands while raising its own events. Build
 * registers the bot in the characters storage, and it must come before Destroy, which removes it
 * from there. Model death reaches Die through the subscription made in the constructor. Die and
 * Spawn switch collision, visibility and the death animation. Dispose releases the owned parts and
 * clears all event subscribers.
 */
using System;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Containers;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.Implementations {
    public class Bot : IBot {

        public event Action OnDie;
        public event Action OnSpawn;
        public event Action OnDispose;
        public event Action OnBuilded;
        public event Action<bool> OnChangeLocal;
        public string Nickname { get { return Model.Nickname; } }
        public Vector3 Position { get { return Model.Position; } }
        public int Id { get; }
        public bool IsLocal { get; private set; }
        public bool IsBot { get { return true; } }
        public bool IsInvulnerability { get { return AvatarHittingController.IsInvulnerability; } }
        public ICharacterModel Model { get; }
        public IStatisticContainer StatisticContainer { get; }
        public IInventory Inventory { get; }
        public AvatarTransformPoints AvatarTransformPoints { get; private set; }
        public IBotControllersContainer ControllersContainer { get; }
        public IWeaponsContainer WeaponsContainer { get; }
        public IBotAiModel AiModel { get; private set; }

        public IAvatarAnimationController AvatarAnimationController {
            get { return ControllersContainer.AvatarAnimationController;}
        }

        public CameraControllerSwitcher.Enums.ECameraControllerType CameraControllerType { get; private set; }
        public IAvatarHittingController AvatarHittingController {
            get { return ControllersContainer.AvatarHittingController;}
        }

        /// <summary>
        /// The same duration feeds both invulnerability and flashing, so the visual cue ends when
        /// damage immunity ends.
        /// </summary>
        private const float InvulnerabilityTime = 3f;
        private ICharactersStorage _charactersStorage;

        /// <summary>
        /// The weapons container gets this bot as owner before the model is attached, and the OnDie
        /// subscription here is removed in Dispose.
        /// </summary>
        public Bot(int id, bool isLocal, ICharacterModel model, IBotControllersContainer botControllersContainer, IWeaponsContainer weaponsContainer, IBotAiModel botAiModel, IInventory inventory) {
            Id = id;
            IsLocal = isLocal;
            StatisticContainer = new StatisticContainer();
            ControllersContainer = botControllersContainer;
            WeaponsContainer = weaponsContainer;
            WeaponsContainer.SetOwner(this);
            AiModel = botAiModel;
            Inventory = inventory;
            Model = model;
            Model.OnDie += ModelOnOnDie;
        }

        public void SetAvatarTransformPoints(AvatarTransformPoints avatarTransformPoints) {
            AvatarTransformPoints = avatarTransformPoints;
        }

        public void SetCameraControllerType(CameraControllerSwitcher.Enums.ECameraControllerType cameraControllerType) {
            CameraControllerType = cameraControllerType; 
        }

        public void StartInvulnerability() {
            AvatarHittingController.SetInvulnerability(InvulnerabilityTime);
            ControllersContainer.AvatarController.SetFlashing(InvulnerabilityTime);
        }

        /// <summary>
        /// Passing 0 to both the hitting controller and the flashing ends the immunity and its
        /// visual cue early.
        /// </summary>
        public void BreakInvulnerability() {
            AvatarHittingController.SetInvulnerability(0);
            ControllersContainer.AvatarController.SetFlashing(0);
        }

        /// <summary>
        /// The hit, weapon, killer and assist details are dropped; only the death itself is acted
        /// on.
        /// </summary>
        private void ModelOnOnDie(EHitType hittype, EWeaponType weaponType, int damageownerid, string weaponName, int[] assits) {
            Die();
        }

        /// <summary>
        /// Damage is taken only while the bot is local. Subscribers are notified after the hitting
        /// controller has been updated.
        /// </summary>
        public void SetIsLocal(bool isLocal) {
            IsLocal = isLocal;
            ControllersContainer.AvatarHittingController.SetActiveTakeDamage(IsLocal);
            if (OnChangeLocal == null) {
                return;
            }
            OnChangeLocal(isLocal);
        }

        /// <summary>
        /// Returns this same bot, so creation and registration can be chained.
        /// </summary>
        public IBot Build(ICharactersStorage charactersStorage) {
            _charactersStorage = charactersStorage;
            _charactersStorage.AddCharacter(this);
            if (OnBuilded == null) {
                return this;
            }
            OnBuilded();
            return this;
        }

        /// <summary>
        /// OnDie fires before collision is turned off. The avatar stays visible and plays the death
        /// animation.
        /// </summary>
        public void Die() {
            if (OnDie != null) {
                OnDie();
            }
            ControllersContainer.AvatarController.SetCollisionState(false);
            ControllersContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, true);
        }

        /// <summary>
        /// Weapons are shown with hands hidden, and the animation controller is told about the
        /// weapon even when none is held.
        /// </summary>
        public void Spawn() {
            if (OnSpawn != null) {
                OnSpawn();
            }
            ControllersContainer.AvatarController.SetCollisionState(true);
            ControllersContainer.AvatarController.SetVisible(true);
            ControllersContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, false);
            if (WeaponsContainer.HasWeapon) {
                WeaponsContainer.SetWeaponsVisibleState(true);
                WeaponsContainer.CurrentWeapon.SetVisibleHands(false);
            }

            ControllersContainer.AvatarAnimationController.OnWeaponChange();
        }

        /// <summary>
        /// Dispose runs first, so OnDispose subscribers hear about the bot before its avatar is
        /// destroyed and it leaves storage. This depends on Build having set the storage.
        /// </summary>
        public void Destroy() {
            Dispose();
            ControllersContainer.AvatarController.Destroy();
            _charactersStorage.RemoveCharacter(this);
        }

        /// <summary>
        /// This does not touch the avatar GameObject or the storage; only Destroy does both.
        /// </summary>
        public void Dispose() {
            if (OnDispose != null) {
                OnDispose();
            }
            Model.OnDie -= ModelOnOnDie;
            Model.Dispose();
            StatisticContainer.Dispose();
            WeaponsContainer.Dispose();
            AiModel.Dispose();
            ControllersContainer.AvatarHittingController.Dispose();
            Inventory.Dispose();
            // Clearing the events drops every subscriber, so any later Die, Spawn or SetIsLocal
            // call raises nothing.
            OnDie = null;
            OnSpawn = null;
            OnDispose = null;
            OnBuilded = null;
            OnChangeLocal = null;
        }
    }
}
