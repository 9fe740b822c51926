/*
 * Implements a melee weapon that exposes the same IWeapon surface as ranged weapons but spawns no
 * bullets. An attack plays an animation, then picks the character closest to the owner's facing
 * within reach and angle limits. Damage is applied after a short delay, only where that target is
 * local, and blood, ground or miss effects are shown. Repeat attacks are gated by _reloadTimer,
 * which an attack sets to ReloadTime and CustomUpdate counts down. The view reports the raycast
 * spawn point back through a binder listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.AudioController.Interfaces;
using General.Interfaces;
using General.UnityEventMediator;
using MVC.Interfaces;
using Network.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Weapon.Controllers
{
    public class WeaponDefault : AbstractInventoryItem, IWeapon, IUpdatable
    {
        /// <summary>
        /// Reach of the ground-effect raycast, half the hit reach.
        /// </summary>
        private const float MaxDistanceToShowGroundFx = 1.4f;
        /// <summary>
        /// Hit reach, measured between character positions.
        /// </summary>
        private const float MaxDistanceToHit = 2.8f;
        /// <summary>
        /// Seconds between the attack and the damage being applied.
        /// </summary>
        private const float TimeBeforeToHit = 0.35f;
        /// <summary>
        /// Largest horizontal angle, in degrees, between the owner's facing and the direction to a
        /// target that still counts as a hit.
        /// </summary>
        private const float MaxAngleToDetectAttack = 22.5f;

        private readonly IAudioController _audioController;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IUnityAPI _unityAPI;
        
        /// <summary>
        /// Seconds left before the next attack; null means an attack is allowed.
        /// </summary>
        private float? _reloadTimer;
        private IBinder<EWeaponLogicUnit> _binder;
        /// <summary>
        /// Key is the raycast origin and Value its direction, as reported by the view.
        /// </summary>
        private KeyValuePair<Vector3, Vector3> _spawnBulletPoint;
        private AudioSource _missHitAudioSource;
        private AudioSource _hitAudioSource;

        public event Action OnShot;

        public WeaponDefault(ICharacter owner, IWeaponAnimatorController weaponAnimatorController,
            WeaponData weaponData, IWeaponAimBehavior weaponAimBehavior, IInventoryItemData inventoryItemData,
            IAudioController audioController, ICharactersStorage charactersStorage, IUnityAPI unityAPI, IUnityEventMediator unityEventMediator) : base(
            inventoryItemData)
        {
            Owner = owner;
            WeaponData = weaponData;
            WeaponAnimatorController = weaponAnimatorController;
            AimBehavior = weaponAimBehavior;
            _audioController = audioController;

            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _unityAPI = unityAPI;

            // Registers with the event mediator as an IUpdatable so CustomUpdate can count the
            // attack timer down.
            _unityEventMediator.Register(this);

            AimBehavior.SetWeapon(this);
            // Sounds are prepared only for a local human owner: SoundShot plays on a miss and
            // SoundBulletImpact on a hit.
            if (Owner.IsLocal && !Owner.IsBot)
            {
                _missHitAudioSource = _audioController.GetAudioSource(WeaponData.SoundShot, 1.0f);
                _hitAudioSource = _audioController.GetAudioSource(WeaponData.SoundBulletImpact, 1.0f);
            }
        }

        public ICharacter Owner { get; }
        public WeaponData WeaponData { get; }
        public IWeaponAnimatorController WeaponAnimatorController { get; }
        public IWeaponMagazine WeaponMagazine { get; }
        public IWeaponAimBehavior AimBehavior { get; }

        public bool Selected { get; private set; }

        public bool Visible { get; private set; }


        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
            // Stores the spawn point whenever the view answers GetSpawnBulletPointFromView. The
            // cast expects a KeyValuePair<Vector3, Vector3> payload.
            _binder.AddListenerObject(EWeaponLogicUnit.GetSpawnBulletPointFromView, o => { _spawnBulletPoint = (KeyValuePair<Vector3, Vector3>)o; });
        }

        public void SetRotationToPosition(Vector3 position)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetLookAtPosition, position);
        }

        public void SetVisible(bool visible)
        {
            Visible = visible;
            _binder.InvokeEvent(EWeaponLogicUnit.SetVisible, visible);
        }

        public void SetVisibleHands(bool visible)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetVisibleHands, visible);
        }

        public void SetHandsMaterial(Material material)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetHandsMaterial, material);
        }

        public void SetSelectedState(bool state)
        {
            Selected = state;
        }

        public void SetRpcController(INetworkRPCController networkRpcController)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetRpcController, networkRpcController);
        }

        public void SetParent(Transform parentTransform)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetParent, parentTransform);
        }

        public void SetViewportShotValues(Vector2 values)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetViewportShotValues, values);
        }

        /// <summary>
        /// Always true; attack pacing is handled by _reloadTimer inside the shot methods, which
        /// return without effect while it runs.
        /// </summary>
        public bool GetShootAvailable()
        {
            return true;
        }

        public override void Accept(IInventoryVisitor visitor)
        {
            visitor.VisitWeapon(this);
        }

        /// <summary>
        /// Both shot methods behave the same for this weapon: the call is ignored while the timer
        /// runs, and otherwise it attacks and restarts the timer.
        /// </summary>
        public void ShotToCameraDirection()
        {
            if (_reloadTimer != null) return;
            
            OnShot?.Invoke();
            Shot();
            _reloadTimer = WeaponData.ReloadTime;
        }

        public void ShotToWeaponDirection()
        {
            if (_reloadTimer != null) return;
            
            OnShot?.Invoke();
            Shot();
            _reloadTimer = WeaponData.ReloadTime;
        }

        /// <summary>
        /// First person plays the weapon animation, other camera modes the avatar's fist attack.
        /// The spawn point is requested before TryAttack so the raycast in ShowFx uses the latest
        /// one.
        /// </summary>
        private void Shot()
        {
            if (Owner.CameraControllerType == Game.CameraControllerSwitcher.Enums.ECameraControllerType.FirstPerson)
                WeaponAnimatorController?.Shot();
            else
                Owner.AvatarAnimationController.PlayAnimation(EAnimationType.FistAttack);

            _binder.InvokeEvent(EWeaponLogicUnit.ShotToCameraDirection);
            _binder.InvokeEvent(EWeaponLogicUnit.GetSpawnBulletPointFromView);
            TryAttack();
        }
        
        /// <summary>
        /// Remote attack: position, direction and time are not read. Hit detection runs here too,
        /// but damage lands only when the target is local to this machine.
        /// </summary>
        public void NetworkShot(Vector3 position, Vector3 direction, double shotTime)
        {
            OnShot?.Invoke();
            Owner.AvatarAnimationController.PlayAnimation(EAnimationType.FistAttack);
            TryAttack();
        }

        /// <summary>
        /// Drops the owner, keeps characters within MaxDistanceToHit and MaxAngleToDetectAttack,
        /// and picks the smallest angle. Example: targets at 10° and 20° both qualify and the 10°
        /// one is hit; a target at 30° is skipped.
        /// </summary>
        private void TryAttack()
        {
            var targetableCharacters = _charactersStorage.GetCharacters().ToList();
            var charactersInLine = targetableCharacters.Where(c => (Owner != c &&
                                                                    Vector3.Distance(Owner.Position, c.Position) <=
                                                                    MaxDistanceToHit &&
                                                                    CalculateAngleBetweenCharacters(Owner, c) <=
                                                                    MaxAngleToDetectAttack)).ToList();

            var characterToHit = charactersInLine
                .OrderBy(c => CalculateAngleBetweenCharacters(Owner, c))
                .FirstOrDefault();

            // Damage is scheduled only for a local target, while the effects below run for every
            // outcome, including no target.
            if (characterToHit != null && characterToHit.IsLocal)
            {
                var hitInfo = new HitInfo
                {
                    Damage = WeaponData.Damage,
                    HitType = EHitType.Normal,
                    WeaponData = WeaponData,
                    OwnerId = Owner.Id
                };
                // The hit lands TimeBeforeToHit seconds later; hitInfo is built now and captured
                // by the callback.
                _unityAPI.StartCoroutineDelegate(WaitPause(TimeBeforeToHit, () =>
                {
                    characterToHit.AvatarHittingController.MeleeHit(hitInfo);
                }));
            }

            ShowFx(characterToHit);
        }
        
        /// <summary>
        /// A hit shows blood at the target's weapon rotate point. Otherwise a short raycast from
        /// the spawn point shows a ground effect with the hit sound. Hitting nothing or a
        /// Player-tagged object counts as a miss.
        /// </summary>
        private void ShowFx(ICharacter characterToHit)
        {
            if (characterToHit != null)
            {
                _binder.InvokeEvent(EWeaponLogicUnit.ShowBloodFx,
                    characterToHit.AvatarTransformPoints.FirstPersonWeaponRotatePoint.position);

                _hitAudioSource?.Play();
            }
            else
            {
                if (_unityAPI.PhysicsRaycast(new Ray( _spawnBulletPoint.Key,  _spawnBulletPoint.Value), out RaycastHit hitInfo, MaxDistanceToShowGroundFx) &&
                    !hitInfo.transform.gameObject.CompareTag("Player"))
                {
                    _binder.InvokeEvent(EWeaponLogicUnit.ShowGroundFx, hitInfo.point);
                    
                    _hitAudioSource?.Play();
                }
                else
                    _missHitAudioSource?.Play();
            }
        }

        /// <summary>
        /// Projects both directions onto the XZ plane so height differences are ignored, and
        /// returns an angle from 0 to 180 degrees measured from Owner's weapon facing.
        /// </summary>
        private float CalculateAngleBetweenCharacters(ICharacter owner, ICharacter character)
        {
            var forwardFirst = new Vector2(Owner.AvatarTransformPoints.FirstPersonWeaponRotatePoint.forward.x,
                Owner.AvatarTransformPoints.FirstPersonWeaponRotatePoint.forward.z);
            var forwardAttack = new Vector2((character.Position - Owner.Position).normalized.x,
                (character.Position - Owner.Position).normalized.z);

            return Vector2.Angle(forwardFirst, forwardAttack);
        }

        /// <summary>
        /// Coroutine that waits the given seconds in Unity's scaled time, then runs the callback.
        /// </summary>
        IEnumerator WaitPause(float time, Action callback)
        {
            yield return new WaitForSeconds(time);
            callback.Invoke();
        }

        /// <summary>
        /// Counts the attack timer down. Once it reaches zero or below it becomes null and attacks
        /// are allowed again. Example: ReloadTime 0.5 at 0.02 per frame clears after 25 frames.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_reloadTimer != null)
            {
                _reloadTimer -= deltaTime;
                if (_reloadTimer <= 0)
                    _reloadTimer = null;
            }
        }
        
        /// <summary>
        /// Returns both pooled sounds, tells the view to destroy itself when a binder was set, and
        /// drops OnShot subscribers.
        /// </summary>
        public override void Dispose()
        {
            if(_hitAudioSource != null)
                _audioController.ReturnAudioSource(_hitAudioSource);
            
            if(_missHitAudioSource != null)
                _audioController.ReturnAudioSource(_missHitAudioSource);

            _binder?.InvokeEvent(EWeaponLogicUnit.Destroy);
            
            OnShot = null;
        }
    }
}
