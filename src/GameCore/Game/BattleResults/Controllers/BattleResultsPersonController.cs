/*
 * Builds and shows a posed copy of the local player on the battle results screen, then lets the
 * player fire the held weapon there. The view binder must be set first. Initialize tracks the
 * match player's current weapon name. Show switches Photon to offline mode, builds a separate
 * local player, attaches a pooled copy of that weapon and moves the main camera to a random
 * airplane spawn point. Shot presses arrive from the view through the binder, and Close destroys
 * the display player and tells the view to drop its object.
 */
using System;
using GameCore.Game.BattleResults.Enums;
using GameCore.Game.BattleResults.Interfaces;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Player.Interfaces.Builders;
using GameCore.Game.Characters.Player.Interfaces.Factories;
using GameCore.Game.Characters.Weapons.Components;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using MVC.Interfaces;
using UnityEngine;
using Random = System.Random;

namespace GameCore.Game.BattleResults.Controllers
{
    public class BattleResultsPersonController : IBattleResultsPerson
    {
        /// <summary>
        /// Equals the name used for bare hands; while _currentWeaponName still holds it, a shot
        /// press plays the avatar's fist attack instead of a weapon animation.
        /// </summary>
        private const string DefaultWeaponName = "Fistattack";
        private const string ShotAnimationName = "Fire";
        private const string LayerNameForCamera = "Player";

        private readonly IPlayerViewsFactory _playerViewsFactory;
        private readonly IPlayerBuilder _playerBuilder;
        
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly ISpawnPointProviderWalkingCamera _pointWalkingProvider;
        private readonly Shared.SharedData _sharedData;

        /// <summary>
        /// Both are taken from the spawned weapon's children by CreateWeapon and can be null if the
        /// prefab lacks such a component, which is why ShotButtonPress uses null-conditional calls.
        /// </summary>
        private Animator _currentWeaponAnimator;
        private ShotFlashHolder _currentWeaponShotFlashHolder;
        /// <summary>
        /// Starts as bare hands and is overwritten by each OnChangeCurrentWeapon event from the
        /// player given to Initialize, so the last weapon chosen in the match decides what
        /// CreateWeapon spawns.
        /// </summary>
        private string _currentWeaponName = DefaultWeaponName;

        /// <summary>
        /// The display player built in Show, separate from the match player; it stays null until
        /// Show runs, so Close and Dispose guard it.
        /// </summary>
        private IPlayer _player;
        private IBinder<EBattleResultsPersonLogicUnit> _binder;

        public BattleResultsPersonController(IPlayerViewsFactory playerViewsFactory, Shared.SharedData sharedData,
            IPlayerBuilder playerBuilder,
            IInventoryItemFactory inventoryItemFactory, ISpawnPointProviderWalkingCamera providerWalkingCamera)
        {
            _playerViewsFactory = playerViewsFactory;
            _sharedData = sharedData;
            _playerBuilder = playerBuilder;
            _inventoryItemFactory = inventoryItemFactory;
            _pointWalkingProvider = providerWalkingCamera;
        }

        /// <summary>
        /// Must run before Show or Close, because both raise events through the stored binder.
        /// </summary>
        public void BinderInitialize(IBinder<EBattleResultsPersonLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBattleResultsPersonLogicUnit.ShotButtonPress, ShotButtonPress);
        }


        public void Initialize(IPlayer player)
        {
            // Subscribes to the match player's weapons container, not to the display player that
            // Show builds later.
            player.WeaponsContainer.OnChangeCurrentWeapon += weapon =>
            {
                _currentWeaponName = weapon;
            };
        }

        public void Show()
        {
            GameObject personView = _playerViewsFactory.CreateLocalViewGameObject(_sharedData.SkinName);

            // Gravity is off so the avatar stays where the view places it instead of falling.
            personView.GetComponent<Rigidbody>().useGravity = false;
            
            // Disconnecting comes before setting offline mode, because Photon refuses to switch to
            // offline mode while connected.
            PhotonNetwork.Disconnect();
            PhotonNetwork.offlineMode = true;
            
            _player = _playerBuilder.BuildLocalPlayer(_sharedData.PlayerNickname, personView);


            // Turned off after the build so the local avatar controller no longer drives the
            // displayed model.
            personView.GetComponent<Characters.Avatars.Views.AvatarControllerLocalView>().enabled = false;

            // Needs _player for the inventory and the weapon pivot, so it must come after
            // BuildLocalPlayer.
            CreateWeapon();

            // On this event the view moves the object to its anchor and enables the results
            // camera.
            _binder.InvokeEvent(EBattleResultsPersonLogicUnit.Show, personView);

            // Example: an avatar at (0,0,0) facing +Z gets a look point of (0,0,100).
            Vector3 lookPoint = personView.transform.position + personView.transform.forward * 100f;
            _player.AvatarAnimationController.OnWeaponChange();
            _player.Model.SetPosition(personView.transform.position, true);
            _player.Model.SetHp(100);
            _player.Model.SetLookPoint(lookPoint);
            
            SetCameraToWalkingPoint();
        }

        public void Close()
        {
            _player?.Destroy();

            _binder.InvokeEvent(EBattleResultsPersonLogicUnit.Close, null);
        }

        private void CreateWeapon()
        {
            // The same name is used for the inventory item and the pool entry, so it must be valid
            // for both the item factory and QuickPool.
            IInventoryItem inventoryItem = _inventoryItemFactory.CreateItem(_player, EInventoryItemType.Weapon, _currentWeaponName);
            _player.Inventory.Weapons.PushItem(inventoryItem);

            GameObject weaponObject = QuickPool.PoolsManager.Spawn(_currentWeaponName, Vector3.zero, Quaternion.identity);
            // Parenting and then zeroing the local position and rotation snaps the weapon onto the
            // third-person pivot, whatever the spawn transform was.
            weaponObject.transform.SetParent(_player.AvatarTransformPoints.ThirdPersonWeaponPivot);
            weaponObject.transform.localPosition = Vector3.zero;
            weaponObject.transform.localEulerAngles = Vector3.zero;

            WeaponPoints weaponPoints = weaponObject.GetComponent<WeaponPoints>();
            // Hides the hands object that WeaponPoints exposes, leaving only the weapon on the
            // avatar's pivot.
            weaponPoints.GetHands().SetActive(false);

            _currentWeaponAnimator = weaponObject.GetComponentInChildren<Animator>();
            _currentWeaponShotFlashHolder = weaponObject.GetComponentInChildren<ShotFlashHolder>();
            
            SetLayerChildren(weaponObject);
        }

        private static void SetLayerChildren(GameObject weaponObject)
        {
            // Skinned meshes are searched among active children only, while sprite renderers
            // include inactive ones, so sprites disabled at spawn still carry the Player layer
            // when they are shown later.
            int layerNumber = LayerMask.NameToLayer(LayerNameForCamera);
            
            SkinnedMeshRenderer[] meshRenderers =
                weaponObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            
            foreach (var meshRenderer in meshRenderers)
            {
                meshRenderer.gameObject.layer = layerNumber;
            }
            
            SpriteRenderer[] spriteRenderers =
                weaponObject.GetComponentsInChildren<SpriteRenderer>(true);
            
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.gameObject.layer = layerNumber;
            }
        }

        private void ShotButtonPress(object someObject)
        {
            // Bare hands have no weapon animator, so the avatar animation plays and the weapon
            // path is skipped.
            if (_currentWeaponName == DefaultWeaponName)
            {
                _player.AvatarAnimationController.PlayAnimation(EAnimationType.FistAttack);
                return;
            }

            _currentWeaponAnimator?.Play(ShotAnimationName);
            _currentWeaponShotFlashHolder?.ShotFlashStart();
        }

        private void SetCameraToWalkingPoint()
        {
            // A random airplane spawn point is picked on each call, so the camera placement can
            // differ between showings.
            SpawnPointInfo pointInfo = _pointWalkingProvider.GetRandomAirplaneSpawnPoint();
            Camera.main.transform.position = pointInfo.Position;
            Camera.main.transform.rotation = pointInfo.Rotation;
        }

        public void Dispose()
        {
            // Destroys the display player if Show built one.
            _player?.Destroy();
        }
    }
}
