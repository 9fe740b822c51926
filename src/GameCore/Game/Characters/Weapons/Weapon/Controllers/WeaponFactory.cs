/*
 * Builds a ready-to-use weapon for a character from a string key. It reads the weapon data, spawns
 * a pooled object under the same key and attaches a view component: a local view for local or bot
 * owners, a remote view for everyone else. It then places the object under the owner's
 * third-person weapon pivot. Default-type weapons become WeaponDefault, and every other type
 * becomes Weapon with its own dispersion and magazine, both built by the private helpers. The
 * weapon is bound to its view, given camera and RPC controllers for non-bot players, and returned
 * hidden.
 */
using System;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Bullets.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Aim;
using GameCore.Game.Characters.Weapons.Behaviors.Dispersion;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Magazine;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Views;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Pool.Interfaces;
using General.AudioController.Interfaces;
using General.TimeProvider.Interfaces;
using General.UnityEventMediator;
using MVC;
using MVC.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Weapon.Controllers
{
    /// <summary>
    /// Holds only shared services. Each CreateWeapon call builds new behaviour, animator and view
    /// objects for the weapon it returns.
    /// </summary>
    public class WeaponFactory : IWeaponFactory
    {
        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IBulletFactory _bulletFactory;
        private readonly IPoolWrapper _poolWrapper;
        private readonly ITimeProvider _timeProvider;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IHudController _hudController;
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        private readonly IInputController _inputController;
        private readonly IAudioController _audioController;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityAPI _unityAPI;
        
        /// <summary>
        /// The parameters are in a different order from the fields: unityAPI comes before
        /// inputController here.
        /// </summary>
        public WeaponFactory(
            IWeaponDataProvider weaponDataProvider,
            IBulletFactory bulletFactory,
            IPoolWrapper poolWrapper,
            ITimeProvider timeProvider,
            IUnityEventMediator unityEventMediator,
            IHudController hudController,
            ICameraControllerSwitcher cameraControllerSwitcher,
            IUnityAPI unityAPI,
            IInputController inputController,
            IAudioController audioController,
            ICharactersStorage charactersStorage)
        {
            _weaponDataProvider = weaponDataProvider;
            _bulletFactory = bulletFactory;
            _poolWrapper = poolWrapper;
            _timeProvider = timeProvider;
            _unityEventMediator = unityEventMediator;
            _hudController = hudController;
            _cameraControllerSwitcher = cameraControllerSwitcher;
            _inputController = inputController;
            _audioController = audioController;
            _charactersStorage = charactersStorage;
            _unityAPI = unityAPI;
        }

        public IWeapon CreateWeapon(string weaponKey, ICharacter owner)
        {
            // The same weaponKey names both the data entry and the pool prefab spawned below.
            var weaponData = _weaponDataProvider.GetWeaponData(weaponKey);
            // The inventory entry always has type Weapon and a count of 1.
            var inventoryItemData = new InventoryItemData(weaponKey, weaponData.WeaponIcon, EInventoryItemType.Weapon, 1);
            // The object is spawned at the origin with no parent; its real placement is set a few
            // lines down, after the view component is attached.
            var weaponObject = _poolWrapper.Spawn(weaponKey, Vector3.zero, Quaternion.identity, null);
            var isDefault = weaponData.WeaponType == EWeaponType.Default;
            // Bots take the local path just like the local player, so only remote characters get a
            // remote view. Each local view also receives the avatar's rotate point.
            var view = owner.IsLocal || owner.IsBot ?
                BuildLocalView(isDefault, weaponObject, owner.AvatarTransformPoints, out var shotPoint) :
                BuildRemoteView(isDefault, weaponObject, out shotPoint);
            // The object goes under the third-person pivot with zero local offset and unit scale.
            // Its local rotation is a fixed -90 degrees about X.
            weaponObject.transform.SetParent(owner.AvatarTransformPoints.ThirdPersonWeaponPivot);
            weaponObject.transform.localPosition = Vector3.zero;
            weaponObject.transform.localScale = Vector3.one;
            weaponObject.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
            IWeapon weapon;
            // WeaponDefault gets no bullet factory, dispersion or magazine. Instead it receives
            // the characters storage, the Unity API and the event mediator.
            if (isDefault)
            {
                weapon = new WeaponDefault(owner, 
                    CreateWeaponAnimatorController(weaponObject),
                    weaponData,
                    CreateWeaponAimBehavior(owner, weaponData),
                    inventoryItemData,
                    _audioController,
                    _charactersStorage,
                    _unityAPI,
                    _unityEventMediator);
            }
            else
            {
                // Each non-default type gets a dispersion from CreateDipersionBehavior and a new
                // DefaultMagazine. Its aim behaviour comes from the same switch used for default
                // weapons.
                weapon = new Weapon(owner, 
                    weaponData, 
                    inventoryItemData,
                    _bulletFactory,
                    CreateDipersionBehavior(weaponData),
                    CreateWeaponMagazine(owner, weaponData),
                    CreateWeaponAnimatorController(weaponObject),
                    CreateWeaponAimBehavior(owner, weaponData),
                    _timeProvider,
                    _audioController);
            }
            // The view is bound before the RPC controller and visibility are set. Those later
            // calls therefore act on a weapon that already has its view.
            weapon.Bind(view);
            // Bots are skipped, and so is any owner that isn't an IPlayer. Every other IPlayer,
            // local or remote, receives its avatar camera controller and network RPC controller.
            if (!owner.IsBot)
            {
                var player = owner as IPlayer;
                if (player != null)
                {
                    weapon.AimBehavior.SetAvatarCameraController(player.AvatarsContainer.AvatarCameraController);
                    weapon.SetRpcController(player.NetworkContainer.NetworkRpcController);
                }
            }
            // Every weapon starts hidden. Something outside this method must make it visible.
            weapon.SetVisible(false);
            return weapon;
        }

        /// <summary>
        /// Default, Melee, Pistol and Shotgun get StaticDipersion, while Sniper, Rifle,
        /// SubmashineGun and MashineGun get TimeSmoothDipersion. Any other enum value throws
        /// ArgumentOutOfRangeException. For example, a Rifle gets a TimeSmoothDipersion that
        /// receives the event mediator and time provider, then its weapon data.
        /// </summary>
        private IDispersionBehavior CreateDipersionBehavior(WeaponData weaponData)
        {
            IDispersionBehavior dispersionBehavior;
            switch (weaponData.WeaponType)
            {
                case EWeaponType.Default:
                case EWeaponType.Melee:
                case EWeaponType.Pistol:
                case EWeaponType.Shotgun:
                    dispersionBehavior = new StaticDipersion();
                    break;
                case EWeaponType.Sniper:
                case EWeaponType.Rifle:
                case EWeaponType.SubmashineGun:
                case EWeaponType.MashineGun:
                    dispersionBehavior = new TimeSmoothDipersion(_unityEventMediator, _timeProvider);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // SetWeaponData runs for both kinds of dispersion after construction, so the
            // constructors never see the data.
            dispersionBehavior.SetWeaponData(weaponData);
            
            return dispersionBehavior;
        }
        
        /// <summary>
        /// A new magazine is made per weapon. It shares the owner, the data, the event mediator and
        /// the audio controller.
        /// </summary>
        private IWeaponMagazine CreateWeaponMagazine(ICharacter owner, WeaponData weaponData)
        {
            var weaponMagazine = new DefaultMagazine(owner, weaponData, _unityEventMediator, _audioController);
            return weaponMagazine;
        }
        
        /// <summary>
        /// Only an owner that is local and not a bot receives the HUD, input and camera switcher.
        /// Any other owner gets null in their place. For example, a bot with a Sniper gets
        /// SniperWeaponAimBehavior(null, null, null), and a remote Pistol gets
        /// NormalWeaponAimBehavior(null).
        /// </summary>
        private IWeaponAimBehavior CreateWeaponAimBehavior(ICharacter owner, WeaponData weaponData)
        {
            switch (weaponData.WeaponType)
            {
                case EWeaponType.Default:
                case EWeaponType.Melee:
                    return new NothingWeaponAimBehavior();
                case EWeaponType.Pistol:
                case EWeaponType.Shotgun:
                case EWeaponType.Rifle:
                case EWeaponType.SubmashineGun:
                case EWeaponType.MashineGun:
                    return new NormalWeaponAimBehavior(owner.IsLocal && !owner.IsBot ? _hudController : null);
                case EWeaponType.Sniper:
                    var hudController = owner.IsLocal && !owner.IsBot ? _hudController : null;
                    return new SniperWeaponAimBehavior(owner.IsLocal && !owner.IsBot ? _inputController : null,
                        hudController, owner.IsLocal && !owner.IsBot ? _cameraControllerSwitcher : null);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// The spawned object must carry a WeaponAnimatorView. A new controller is bound to
        /// whatever GetComponent returns.
        /// </summary>
        private IWeaponAnimatorController CreateWeaponAnimatorController(GameObject weaponView)
        {
            var viewBinder = weaponView.GetComponent<WeaponAnimatorView>();
            var weaponAnimatorController = new WeaponAnimatorController();
            weaponAnimatorController.Bind(viewBinder);
            return weaponAnimatorController;
        }

        /// <summary>
        /// Picks the default or regular local view by weapon type. Both give the view the avatar's
        /// third-person rotate point.
        /// </summary>
        private IView<EWeaponLogicUnit> BuildLocalView(bool isDefault, GameObject weaponObject, 
            AvatarTransformPoints avatarTransformPoints, out Transform shotPoint)
        {
            return isDefault ? CreateDefaultLocalView(weaponObject, avatarTransformPoints, out shotPoint) :
                CreateLocalView(weaponObject, avatarTransformPoints, out shotPoint);
        }

        /// <summary>
        /// AddComponent runs the view's Awake on an active object, and Awake is what fills
        /// SpawnBulletPoint before it is read below. The view's Destroy handler removes this
        /// component before despawning, so a reused pooled object doesn't gather duplicate views.
        /// </summary>
        private IView<EWeaponLogicUnit> CreateDefaultLocalView(GameObject weaponObject, AvatarTransformPoints avatarTransformPoints, out Transform shotPoint)
        {
            var weaponView = weaponObject.AddComponent<LocalWeaponDefaultView>();
            weaponView.SetRotateObject(avatarTransformPoints.ThirdPersonWeaponRotatePoint);
            weaponView.SetDependeces(_poolWrapper);
            shotPoint = weaponView.SpawnBulletPoint;
            return weaponView;
        }
        private IView<EWeaponLogicUnit> CreateLocalView(GameObject weaponObject, AvatarTransformPoints avatarTransformPoints, out Transform shotPoint)
        {
            var weaponView = weaponObject.AddComponent<LocalWeaponView>();
            weaponView.SetRotateObject(avatarTransformPoints.ThirdPersonWeaponRotatePoint);
            weaponView.SetDependeces(_poolWrapper);
            shotPoint = weaponView.SpawnBulletPoint;
            return weaponView;
        }

        /// <summary>
        /// Remote views get only the pool wrapper and no rotate point.
        /// </summary>
        private IView<EWeaponLogicUnit> BuildRemoteView(bool isDefault, GameObject weaponObject, out Transform shotPoint)
        {
            return isDefault ? CreateDefaultRemoteView(weaponObject, out shotPoint) :
                CreateRemoteView(weaponObject, out shotPoint);
        }

        private IView<EWeaponLogicUnit> CreateDefaultRemoteView(GameObject weaponObject, out Transform shotPoint)
        {
            var weaponView = weaponObject.AddComponent<RemoteWeaponDefaultView>();
            weaponView.SetDependeces(_poolWrapper);
            shotPoint = weaponView.SpawnBulletPoint;
            return weaponView;
        }
        private IView<EWeaponLogicUnit> CreateRemoteView(GameObject weaponObject, out Transform shotPoint)
        {
            var weaponView = weaponObject.AddComponent<RemoteWeaponView>();
            weaponView.SetDependeces(_poolWrapper);
            shotPoint = weaponView.SpawnBulletPoint;
            return weaponView;
        }
    }
}
